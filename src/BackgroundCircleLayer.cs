/*
 * Holds the list of background circles that Background counts, fills and prunes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class BackgroundCircleLayer
{
	public float z;
	public List<BackgroundCircle> circles;
	public BackgroundCircleLayer(float z)
	{
		circles = new List<BackgroundCircle>();
		this.z = z;
	}

	public virtual void add(BackgroundCircle circle)
	{
		circles.Add(circle);
	}

	/// <summary>
	/// Removes only the first entry that compares equal, then stops.
	/// </summary>
	public virtual void remove(BackgroundCircle circle)
	{
		for (int i = 0; i < circles.Count; i++)
		{
			if (circles[i] == circle)
			{
				circles.RemoveAt(i);
				break;
			}
		}
	}

	public virtual void update()
	{
	}
}
