using System;
using UnityEngine;
using UnityScript.Lang;

/// <summary>
/// Component with an empty Start; attaching it changes nothing at runtime.
/// </summary>
[Serializable]
public class AndroidResolutionChanger : MonoBehaviour
{
	public virtual void Start()
	{
	}
}
