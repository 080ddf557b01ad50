/*
 * Cuboid mob that grows from nothing to full size and then hunts, flees from, or wanders around
 * the player. The constructor sets size, speed and rabies from game modes, and init builds the
 * GameObject and its CubeMover. update reads back the position the mover produced, scales the cube
 * with age, and handles contact damage and falling off the Cancer. updateToRythm picks the next
 * move direction on each beat, and destroy removes the object, with an effect only for mobs that
 * did not fall.
 */
using UnityEngine;

using System;

[System.Serializable]
public class Enemy : Drawable
{
	public Vector3 loc;
	public Game game;
	public float age;

	public Color baseColor=new Color(0.666f, 0, 0);
	
	public float size=16;
	public float adultAge=15;
	public float moveSpeed;
	
	public bool dead;
	
	public bool dying;
	public int fallSpeed=8;

	public bool rabies;

	public Cancer cancer;

	public GameObject shape;

	public CubeMover mover;

	public Enemy(Game game, Vector3 loc, Cancer cancer)
	{
		fallSpeed=8;
		this.game=game;
		this.cancer=cancer;
		age=0;

		baseColor=new Color(0.666f, 0, 0);

		size=16;
		if (Rand.getInt(0,5) == 0)
		{
			size = 26;
		}

		// Shifts the spawn point by size along z.
		this.loc=new Vector3(loc.x,loc.y, loc.z-size);

		adultAge=Rand.getInt(15, 25);

		// Checks fastermobs before fastmobs, so fastermobs wins when both are set. Rabies later
		// overrides the speed with 0.5.
		if (this.game.hasMode("fastermobs"))
		{
			moveSpeed = 1f;
		}
		else if (this.game.hasMode("fastmobs"))
		{
			moveSpeed = 0.2f;
		}
		else
			moveSpeed = 0.1f;

		dead=false;

		if (this.game.hasMode("rabiesmobs"))
		{
			size *= 1.25f;
			moveSpeed = 0.5f;
			rabies = true;
		}
	}

	public virtual void  init()
	{
		shape=(GameObject)GameObject.Instantiate(game.globals.enemyPrefab);
		shape.transform.localScale=new Vector3(size*2,size*2,size*2);
		shape.transform.Find("cube").transform.localEulerAngles = new Vector3(Rand.getInt(0, 3)*90, Rand.getInt(0, 3)*90, Rand.getInt(0, 3)*90);
		shape.transform.position=loc;
		float angle = Rand.getDouble(0,Mathf.PI*2);
		shape.transform.eulerAngles = new Vector3(0, 0, angle*180/Mathf.PI);
		mover = ((CubeMover)shape.GetComponent(typeof(CubeMover)));
		mover.init(angle, this.moveSpeed, this.size);
		
		if (game.hasMode("rabiesmobs"))
		{
			shape.transform.Find("cube").Find("model").renderer.sharedMaterial = game.globals.enemyRabiesMaterial;
		}
	}

	public virtual void  update(float dt, bool tick)
	{
		age += dt;
		if (age > adultAge)
			age = adultAge;
		// CubeMover moves the transform, so loc is synced from it rather than advanced here.
		loc = shape.transform.position;

		if (dying)
		{
			// Once dying, the mob drops fallSpeed per update regardless of dt, and is marked dead
			// 500 units past the player's z.
			shape.transform.position=shape.transform.position+new Vector3(0,0,fallSpeed);
			if (loc.z > game.getPlayer().getLoc().z + 500)
				dead = true;
		}
		else
		{
			if (age >= adultAge)
			{
				age = adultAge;
				Player player=game.getPlayer();
				if (Vector3.Distance(player.getLoc(), loc)<player.size+size)
				{
					// On contact, an adult does 0.2 damage and is consumed.
					player.damage(0.2f, "you hit a Cuboid!");
					dead = true;
				}
				
				
				if (!dying)
				if (cancer.isFullGrown())
				{
					// Casts from 5000 units above along +z on layer 9. A miss means nothing is
					// beneath the mob, so it stops moving and starts to fall.
					Vector3 origin = new Vector3(loc.x, loc.y, loc.z-5000);
					Vector3 dir = new Vector3(0, 0, 1);
					int mask = 1 << 9;
					if (!Physics.Raycast(origin, dir, float.PositiveInfinity, mask))
					{
						((CubeMover)shape.GetComponent(typeof(CubeMover))).enabled=false;
						dying=true;
					}
				}
			}
		}
		// Scale grows linearly with age. For example, size 16, adultAge 20 and age 10 give
		// 16*2*10/20 = 16. The Approximately check avoids rewriting an unchanged scale.
		if (! Mathf.Approximately(shape.transform.localScale.x, size*2*age/adultAge))
			shape.transform.localScale=new Vector3(size*2*age/adultAge, size*2*age/adultAge, size*2*age/adultAge);
	}

	public virtual void  updateToRythm(int frequency)
	{
		if (age >= adultAge)
		{
			Player player=game.getPlayer();
			Vector3 toPlayer=player.getLoc()-loc;
			float[] angles=mover.getViableAngles();
			if (angles!=null)
			{
				float angle=0;
				// Steers toward the player with smartermobs or rabies, away from the player when
				// smartmobs is unset, and randomly with smartmobs alone.
				if (game.hasMode("smartermobs") || !game.hasMode("smartmobs") || rabies)
				{
					float targetAngle = Mathf.Atan2(toPlayer.y, toPlayer.x);
					if (!(game.hasMode("smartermobs")||rabies))
						targetAngle+=Mathf.PI;
					
					float dist = float.PositiveInfinity;
					for (int i = 0; i < angles.Length; i++)
					{
						// Compares in degrees via DeltaAngle, so wraparound is handled, and keeps
						// the viable angle with the smallest absolute difference.
						if (Mathf.Abs(Mathf.DeltaAngle(angles[i] * 180 / Mathf.PI, targetAngle * 180 / Mathf.PI)) < dist)
						{
							angle = angles[i];
							dist = Mathf.Abs(Mathf.DeltaAngle(angles[i] * 180 / Mathf.PI, targetAngle * 180 / Mathf.PI));
						}
					}
				}
				else
					angle=angles[Rand.getInt(0, angles.Length-1)];

				mover.moveTo(angle);
			}
		}
	}

	public virtual Vector3 getLoc()
	{
		return loc;
	}

	public virtual bool isDead()
	{
		return dead;
	}

	public virtual void destroy()
	{
		GameObject.Destroy(shape);
		
		// Mobs that fell away vanish silently. Others burst into particles and play a sound.
		if (! dying)
		{
			SquareParticle.spawn(game, loc, game.globals.enemyDeadParticleMaterial, Rand.getInt(5, 10));
			((SoundPlayer)shape.GetComponent(typeof(SoundPlayer))).play();
		}
	}

}
