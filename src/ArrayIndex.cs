/*
 * Holds an integer x/y pair; the object constructor unboxes each argument to int through the Boo
 * runtime.
 */
using System;
using UnityEngine;
using UnityScript.Lang;
using Boo.Lang.Runtime;

[Serializable]
public class ArrayIndex
{
	public int x;
	public int y;
	public ArrayIndex(object x, object y)
	{
		this.x = RuntimeServices.UnboxInt32(x);
		this.y = RuntimeServices.UnboxInt32(y);
	}

	public ArrayIndex()
	{
		this.x = 0;
		this.y = 0;
	}
}
