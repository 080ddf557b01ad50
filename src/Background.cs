/*
 * Keeps a fixed number of drifting background circles alive while a round runs. setGame must come
 * first: it picks the wind direction every circle drifts along and creates the layer that Update
 * refills whenever destroyed circles leave fewer than circleCount.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class Background : MonoBehaviour
{
	public GameObject backgroundCirclePrefab;
	public Game game;
	public float windDirection;
	public int circleCount = 20;
	private BackgroundCircleLayer layer;

	public virtual void setGame(Game game)
	{
		this.game = game;
		windDirection = Rand.getDouble(0, 2 * (float) Math.PI);
		layer = new BackgroundCircleLayer(0);
	}

	public virtual void Start()
	{
	}

	public virtual void Update()
	{
		if (this.game == null || this.game.isGameOver())
		{
			return;
		}
		// The round's first circles spread over the view; later ones enter upwind as others leave.
		bool initialCircles = layer.circles.Count == 0;
		foreach (BackgroundCircle circle in layer.circles.ToArray())
		{
			// Destroyed Unity objects compare equal to null, so this prunes circles that destroyed
			// themselves; looping over a ToArray copy keeps removal from disturbing the iteration.
			if (circle == null) layer.remove(circle);
		}
		while (layer.circles.Count < circleCount)
		{
			GameObject o = (GameObject) Instantiate(backgroundCirclePrefab);
			o.transform.parent = transform;
			BackgroundCircle circle = (BackgroundCircle) o.GetComponent(typeof(BackgroundCircle));
			circle.setGame(game, this, initialCircles);
			layer.add(circle);
		}
	}
}
