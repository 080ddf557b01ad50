/*
 * Falling meteor hazard aimed at a point near a Cancer and started high enough that it lands about
 * when the player could reach it. Once init is called, update drives it along +z each frame, plays
 * an early warning sound, and adds a trigger collider near the player's depth. It also shatters on
 * the Cancer's surface or expires far below the player, and marks itself dead. hit and die set
 * dead and spawn particles, and destroy removes its GameObject.
 */
using UnityEngine;

[System.Serializable]
public class Debris : Drawable, DamageTaker
{
	public Game game;
	public Cancer cancer;
	public Vector3 loc;
	/// <summary>
	/// Units of z per unit of dt; init and the warning-sound timing both rely on this same value.
	/// </summary>
	public int fallSpeed; // 10
	public bool dead;
	public int size;
	public Vector3 orientation;
	public Color color;
	/// <summary>
	/// Ensures the layer-9 raycast under the Cancer is tried only once per meteor.
	/// </summary>
	public bool cancerRay;

	public bool soundPlayed;

	public bool colliderAdded;

	public GameObject shape;

	public Debris(Game game, Cancer cancer)
	{
		fallSpeed = 10;
		this.game = game;
		this.cancer = cancer;
		this.cancerRay = true;
	}

	public virtual void  init()
	{
		loc = cancer.getLoc();
		// Picks a uniform angle and radius inside the Cancer's target radius, doubled in
		// apocalypse mode.
		float angle = Rand.getDouble(0, Mathf.PI * 2);
		float radius = Rand.getDouble(0, cancer.getTargetRadius());
		if (game.hasMode("apocalypse"))
		{
			radius *= 2;
		}
		loc += new Vector3(radius * Mathf.Cos(angle), radius * Mathf.Sin(angle), 0);
		float dist = Vector.Distance2D(loc, game.getPlayer().getLoc());
		float timeToHit = dist / game.getPlayer().getMoveSpeed();

		// Lifts the meteor so its fall matches the player's travel time. For example, a distance
		// of 100 at move speed 5 gives 20, so z drops by 20*10+35 = 235.
		loc.z = loc.z - (timeToHit * this.fallSpeed + 35);


		size = (int)Rand.getDouble(40, 50);
		// With heavydebris, about one meteor in five gets a size of 40–150 instead of 40–50.
		if (game.hasMode("heavydebris") && Rand.getDouble() < 0.2f)
		{
			size = (int)Rand.getDouble(40, 150);
		}
		orientation = new Vector3(Rand.getDouble(0, Mathf.PI * 2), Rand.getDouble(0, Mathf.PI * 2), Rand.getDouble(0, Mathf.PI * 2));
		
		color = new Color(Rand.getDouble(0.3f, 0.5f), Rand.getDouble(0.0f, 0.1f), Rand.getDouble(0.9f, 1.0f));

		shape = (GameObject)GameObject.Instantiate(game.globals.debrisPrefab);
		shape.transform.position=loc;
		shape.transform.eulerAngles=orientation*180/Mathf.PI;
		shape.transform.localScale=shape.transform.localScale*size;
		

	    ((Damager)shape.GetComponent(typeof(Damager))).init(this, game.getPlayer(), "a meteor hit you!");
	}
	
	public virtual void  update(float dt, bool tick)
	{
		loc.z = loc.z + (fallSpeed * dt);
		shape.transform.position=loc;

		if (!soundPlayed)
		{
			float zDiff = game.getPlayer().getLoc().z - loc.z;
			// Converts the remaining z gap into seconds at Data.FPS, so the sound starts about
			// 1.194 s before reaching the player's depth.
			float contactTime = zDiff / fallSpeed / Data.FPS;
			
			if (contactTime < 1.194f)
			{
				soundPlayed = true;
				((SoundPlayer)shape.GetComponent(typeof(SoundPlayer))).play(0);
			}
		}

		if (loc.z < game.getPlayer().getLoc().z + 100 && !Options.isLowRes())
		{
			SquareParticle[] particles = SquareParticle.spawn(game, loc, game.globals.debrisMaterial, Rand.getInt(0, 1));

			foreach(SquareParticle p in particles)
			{
				p.moveSpeed *= 0.4f;
				p.maxAge *= 0.5f;
			}
		}

		// Adds the trigger collider only once the meteor is within the player's size plus its own
		// of the player's z.
		if (!colliderAdded && loc.z > game.getPlayer().getLoc().z - game.getPlayer().getSize() - size)
		{
			shape.AddComponent(typeof(BoxCollider));
			shape.collider.isTrigger = true;

			colliderAdded = true;
		}

		if (loc.z > game.getPlayer().getLoc().z + 1500)
		{
			dead = true;
		}

		if (cancer != null)
		{
			if (loc.z > cancer.getLoc().z - 150 && cancerRay)
			{
				Vector3 origin = new Vector3(loc.x, loc.y, loc.z);
				Vector3 dir = new Vector3(0, 0, 1);
				int mask = 1 << 9;
				// If a ray straight down on layer 9 hits nothing, cancer is cleared, so the meteor
				// keeps falling past the Cancer's depth instead of shattering there.
				if (!Physics.Raycast(origin, dir, float.PositiveInfinity, mask))
				{
					cancer=null;
				}
				cancerRay = false;
			}
			if (cancer != null)
			{
				if (loc.z >= cancer.getLoc().z)
				{
					// Clamps the meteor just above the Cancer's surface so die spawns particles
					// there.
					loc.z = cancer.getLoc().z - 10;
					this.die();
				}
			}
		}
	}

	public virtual void  updateToRythm(int frequency)
	{
	}
	
	public virtual void  hit()
	{
		((SoundPlayer)shape.GetComponent(typeof(SoundPlayer))).play(1);
		
		this.die();
	}
	
	public virtual void  die()
	{
		dead = true;
		SquareParticle[] particles=null;
		if (Options.isLowRes())
		{
			particles=SquareParticle.spawn(game, loc, game.globals.debrisMaterial, (int)Rand.getDouble(10, 20));
		}
		else
		{
			particles=SquareParticle.spawn(game, loc, game.globals.debrisMaterial, (int)Rand.getDouble(50, 70));
		}

		for (int i = 0; i < particles.Length; i++)
		{
			particles[i].moveSpeed *= 5f;
		}
	}


	
	public virtual bool isDamaging()
	{
		return !dead;
	}
	
	public virtual bool isDead()
	{
		return dead;
	}
	
	public virtual Vector3 getLoc()
	{
		return loc;
	}

	public virtual void destroy()
	{
		GameObject.Destroy(shape);
	}
}
