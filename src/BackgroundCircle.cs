/*
 * Moves one translucent background circle along the wind and pulses its shape, destroying it once
 * it leaves the view square or the game ends. setGame places it: a random depth z in 800..1100
 * sets both speed and size, with nearer circles faster and larger. Circles created at the start of
 * a round scatter across the view, while later ones start at the view edge on the upwind side.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class BackgroundCircle : MonoBehaviour
{
	public Vector3 loc;
	public float moveDirection;
	public float moveSpeed;
	public float size;
	public float resizeSpeed;
	public float viewDistance;
	public Game game;
	public Background background;
	public float maxSizeOffset;
	public float currentSizeOffset;
	public float currentSizeOffsetDirection;
	public BackgroundCircleLayer layer;

	public virtual void setGame(Game game, Background background, bool initialCircle)
	{
		this.game = game;
		this.background = background;
		viewDistance = (this.game.getViewDistance() * 3);
		int minZ = 800;
		int maxZ = 1100;
		float z = Rand.getDouble(minZ, maxZ);
		float minSpeed = 0.05f;
		float maxSpeed = 1.2f;
		// Worked example: z = 950 is halfway, so speed = 0.05 + 0.5 * 1.15 = 0.625; z = 800 gives
		// 1.2 and z = 1100 gives 0.05.
		moveSpeed = minSpeed + (maxZ - z) / (maxZ - minZ) * (maxSpeed - minSpeed);
		moveDirection = Rand.getDouble(this.background.windDirection - 0.3f, this.background.windDirection + 0.3f);

		float startDirection;
		float startDistance = 0;
		if (initialCircle)
		{
			startDirection = Rand.getDouble(0, 2 * (float) Math.PI);
			startDistance = Rand.getDouble(0, viewDistance);
			loc = new Vector3(startDistance * Mathf.Cos(startDirection), startDistance * Mathf.Sin(startDirection), z);
		}
		else
		{
			// Picks an angle within a quarter turn either side of the direction opposite
			// moveDirection, so the circle starts behind its path and drifts into view.
			startDirection = Rand.getDouble(moveDirection + (float) Math.PI - (float) Math.PI / 2, moveDirection + (float) Math.PI + (float) Math.PI / 2);
			startDistance = viewDistance;
			loc = new Vector3(startDistance * Mathf.Cos(startDirection), startDistance * Mathf.Sin(startDirection), z);
		}
		transform.localPosition = loc;
		int minSize = 40;
		int maxSize = 120;
		// Same depth scaling as speed: z = 950 gives 40 + 0.5 * 80 = 80.
		size = minSize + (maxZ - z) / (maxZ - minZ) * (maxSize - minSize);
		transform.localScale = new Vector3(size, 1, size);
		renderer.material.color = new Color(1, 1, 1, 0.15f);
		maxSizeOffset = 0.2f;
		currentSizeOffset = Rand.getDouble();
		currentSizeOffsetDirection = Rand.getInt(0, 1) != 0 ? 1 : -1;
	}

	public virtual void Update()
	{
		// Destroy takes effect after the frame, so the rest of this Update still runs.
		if (loc.x < -viewDistance || loc.x > viewDistance || loc.y < -viewDistance || loc.y > viewDistance)
		{
			GameObject.Destroy(gameObject);
		}
		if (this.game.isGameOver())
		{
			GameObject.Destroy(gameObject);
		}
		loc.x += moveSpeed * Mathf.Cos(moveDirection);
		loc.y += moveSpeed * Mathf.Sin(moveDirection);
		transform.localPosition = loc;
		currentSizeOffset += currentSizeOffsetDirection * 0.005f;
		// The direction flips only after the offset steps past 0 or 1, so it can overshoot by one
		// 0.005 step.
		if (currentSizeOffset > 1 || currentSizeOffset < 0)
		{
			currentSizeOffsetDirection = -currentSizeOffsetDirection;
		}
		// One axis grows while the other shrinks, each by up to 20% of size, which makes the
		// circle wobble.
		transform.localScale = new Vector3(size * (1 + (currentSizeOffset * maxSizeOffset)), 0, size * (1 + ((1 - currentSizeOffset) * maxSizeOffset)));
	}
}
