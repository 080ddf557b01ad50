/*
 * Fits a Projector blob shadow to its parent's scale. Start records the projector's orthographic
 * size and this object's x scale as a baseline; each resize then sets the aspect from the parent's
 * x/y scale and scales the size by the parent's x over that baseline. The first Update repeats the
 * resize once.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class BlobShadowScaler : MonoBehaviour
{
	public float initialOrthographicSize;
	public float initialLocalScaleX;
	public bool firstTime;
	public BlobShadowScaler()
	{
		this.firstTime = true;
	}

	public virtual void Start()
	{
		initialOrthographicSize = ((Projector) this.GetComponent(typeof(Projector))).orthographicSize;
		initialLocalScaleX = transform.localScale.x;
		updateOrthographicSize();
	}

	public virtual void Update()
	{
		if (firstTime)
		{
			updateOrthographicSize();
			firstTime = false;
		}
	}

	public virtual void updateOrthographicSize()
	{
		Projector projector = ((Projector) this.GetComponent(typeof(Projector)));
		// Zeroes world rotation on each call so the projector does not turn with its parent.
		transform.eulerAngles = new Vector3(0, 0, 0);
		float newAspectRatio = transform.parent.transform.localScale.x / transform.parent.transform.localScale.y;
		projector.aspectRatio = newAspectRatio;
		// Example: parent x scale 4, baseline x scale 2 and baseline size 10 give 20.
		float newOrthographicSize = transform.parent.transform.localScale.x / initialLocalScaleX * initialOrthographicSize;
		projector.orthographicSize = newOrthographicSize;
	}
}
