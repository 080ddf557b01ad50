/*
 * Eases the camera's x tilt and local height toward their targets at fixed rates of 80 degrees and
 * 500 units per second, snapping to the target once within one step. rotateTo and zoomIn start a
 * one-second timer; when it passes one second, reset restores the starting tilt, height and a 60
 * degree field of view, so every move or zoom undoes itself.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class CameraController : MonoBehaviour
{
	public float initialAngle;
	public float targetAngle;
	public float rotateSpeed;
	public float initialY;
	public float targetY;
	public float moveSpeed;
	public bool moving;
	public float timer;

	public virtual void rotateTo(float targetAngle, float targetY)
	{
		this.targetAngle = targetAngle;
		this.targetY = targetY;
		timer = 0;
		moving = true;
	}

	public virtual void zoomIn()
	{
		// The zoom is instant; only the timer brings back the 60 degree view a second later.
		this.camera.fieldOfView = 30;
		timer = 0;
		moving = true;
	}

	public virtual void reset()
	{
		targetAngle = initialAngle;
		targetY = initialY;
		timer = 0;
		moving = false;
		this.camera.fieldOfView = 60;
	}

	public virtual void Start()
	{
		// The pose in the scene becomes the baseline that reset returns to.
		initialAngle = transform.localEulerAngles.x;
		targetAngle = initialAngle;
		rotateSpeed = 80;
		initialY = transform.localPosition.y;
		targetY = initialY;
		moveSpeed = 500;
		moving = false;
	}

	public virtual void Update()
	{
		float dt = Time.deltaTime;
		float newAngle = transform.localEulerAngles.x;
		if (Mathf.Abs(targetAngle - newAngle) > float.Epsilon)
		{
			float aDelta = targetAngle - newAngle;
			if (Mathf.Abs(aDelta) > rotateSpeed * dt)
			{
				// Turns the delta into its sign times one step: 20 degrees left to go at dt 0.05
				// moves 4 degrees.
				aDelta = aDelta / Mathf.Abs(targetAngle - newAngle) * rotateSpeed * dt;
			}
			newAngle += aDelta;
			transform.localEulerAngles = new Vector3(newAngle, 0, 0);
		}
		float newY = transform.localPosition.y;
		if (Mathf.Abs(targetY - newY) > float.Epsilon)
		{
			float yDelta = targetY - newY;
			if (Mathf.Abs(yDelta) > moveSpeed * dt)
			{
				yDelta = yDelta / Mathf.Abs(targetY - newY) * moveSpeed * dt;
			}
			newY += yDelta;
			Vector3 position = transform.localPosition;
			position.y = newY;
			transform.localPosition = position;
		}
		if (moving)
		{
			timer += dt;
		}
		// moving is cleared by reset, so the timer stays at 0 until the next rotateTo or zoomIn.
		if (timer > 1)
		{
			this.reset();
		}
	}
}
