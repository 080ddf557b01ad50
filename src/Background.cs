using System;
using UnityEngine;
using UnityScript.Lang;
using Boo.Lang.Runtime;

/// <summary>
/// Holds the shared wind heading that every background circle drifts along.
/// </summary>
[Serializable]
public class Background : MonoBehaviour
{
	public GameObject backgroundCirclePrefab;
	public Game game;
	public float windDirection;
	public Background()
	{
	}

	public virtual void setGame(Game game)
	{
		this.game = game;
		// Wind heading in radians, chosen once per game in the range 0 to 2π.
		windDirection = Rand.getDouble(0, 2 * (float) Math.PI);
	}

	public virtual void Start()
	{
	}

	public virtual void Update()
	{
		if (this.game == null || this.game.isGameOver())
		{
		}
	}

	public virtual void Main()
	{
	}
}
