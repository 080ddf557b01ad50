using System;
using UnityEngine;
using UnityScript.Lang;

/// <summary>
/// Component with empty lifecycle methods; attaching it changes nothing at runtime.
/// </summary>
[Serializable]
public class AndroidResolutionChanger : MonoBehaviour
{
	public AndroidResolutionChanger()
	{
	}
	public virtual void Start()
	{
	}

	public virtual void Main()
	{
	}
}
