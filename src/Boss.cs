/*
 * Models one boss enemy as a Drawable. The constructor rolls its size, colour, movement pattern
 * and shooting traits, and records each trait's name in abilities for getDescription. init must
 * run before update, because it creates the shape that update moves and that updateToRythm takes
 * the launcher and sound player from. update approaches until the boss is within
 * distanceFromPlayer above the player, then locks into circling or strafing; once lifeTime runs
 * out it turns away and is marked dead beyond 1000 units. updateToRythm fires a volley whenever
 * the boss is locked and reloaded.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class Boss : Drawable
{
	public string phase;
	public Game game;
	public bool dead;
	public Vector3 loc;
	public float distanceFromPlayer;
	public float moveSpeed;
	public Color color;
	public float size;
	public bool homing;
	public int nProjectiles;
	public float projectileSpeed;
	public float lifeTime;
	public float shootSpeed;
	public float shootReload;
	public float lookDirection;
	public float turnSpeed;
	public float targetLookDirection;
	public bool locked;
	public bool done;
	public Vector3 prevPlayerLoc;
	public float strafeSpeed;
	public MoveType moveType;
	public float missileDelay;
	public bool missileDelayDirection;
	public bool zigZag;
	public float zigZagSpeed;
	public float zigZagAngle;
	public float missileAcceleration;
	public int missileSplit;
	public float missileSplitTime;
	public UnityScript.Lang.Array abilities;
	public GameObject shape;
	public Boss(Game game, int siblings, Boss bro)
	{
		abilities = new UnityScript.Lang.Array();
		phase = "appear";
		this.game = game;
		dead = false;
		// Bosses are harder on any level past the first or on any difficulty but easy; only harder
		// bosses can roll zig-zag, speed-up and splitter.
		bool harder = this.game.getLevel() > 1 || !(Options.getDifficulty() == Difficulty.EASY);
		size = Rand.getDouble(45, 65);
		if (siblings > 1)
		{
			size = Rand.getDouble(25, 35);
		}
		// Spawns 1.5 screen sizes from the player, within 30 degrees of straight up, with z offset
		// from the player's ground z by the boss size.
		float angle = ((float) (Math.PI / 2)) + Rand.getDouble(-(float) (Math.PI / 6), (float) Math.PI / 6);
		float minDistance = Mathf.Max(Screen.width, Screen.height) * 1.5f;
		Vector3 playerLoc = this.game.getPlayer().getLoc();
		loc = new Vector3(playerLoc.x + minDistance * Mathf.Cos(angle), playerLoc.y + minDistance * Mathf.Sin(angle), this.game.getPlayer().getGroundZ() - size);
		moveSpeed = Rand.getDouble(10, 12);
		color = new Color(Rand.getDouble(0.4f, 1), Rand.getDouble(0.4f, 1), Rand.getDouble(0.4f, 1));
		nProjectiles = Rand.getInt(2, 6);
		if (Rand.getDouble() < 0.3f || siblings > 1)
		{
			nProjectiles = Rand.getInt(1, 3);
		}
		projectileSpeed = Rand.getDouble(3.5f, 5);
		// Easy on level 2 matches no branch and keeps the random 3.5..5 roll; easy on level 1 is
		// fixed at 3.5.
		if (Options.getDifficulty() == Difficulty.EASY && this.game.getLevel() == 1)
		{
			projectileSpeed = 3.5f;
		}
		else if (Options.getDifficulty() == Difficulty.EASY && this.game.getLevel() > 2)
		{
			projectileSpeed = Rand.getDouble(4, 6);
		}
		else if (Options.getDifficulty() == Difficulty.MEDIUM)
		{
			projectileSpeed = Rand.getDouble(4, 7);
		}
		else if (Options.getDifficulty() == Difficulty.HARD)
		{
			projectileSpeed = Rand.getDouble(5, 8);
		}
		// Only medium, hard, or easy past level 2 can reach 6.5 and earn FAST.
		if (projectileSpeed >= 6.5f)
		{
			this.addAbility("FAST");
		}
		zigZag = false;
		if (harder && Rand.getDouble() < 0.4f)
		{
			zigZag = true;
			zigZagAngle = Rand.getDouble(Mathf.PI / 8, Mathf.PI / 2);
			zigZagSpeed = Rand.getDouble(0.2f, 0.5f);
			this.addAbility("ZIG-ZAG");
		}
		missileAcceleration = 0;
		if (harder && Rand.getDouble() < 0.3f)
		{
			missileAcceleration = Rand.getDouble(0.1f, 0.2f);
			this.addAbility("SPEED-UP");
		}
		missileSplit = 1;
		// This overrides the earlier rolls; from here nProjectiles is 3 unless the
		// straightLookAhead branch rolls it again.
		nProjectiles = 3;
		if (harder && siblings == 1 && nProjectiles <= 3 && Rand.getDouble() < 0.2f)
		{
			missileSplit = Rand.getInt(2, 4);
			this.addAbility("SPLITTER");
		}
		// zigZagSpeed is set only when zig-zag was rolled, so zig-zag and homing never go
		// together.
		homing = Mathf.Approximately(zigZagSpeed, 0) && nProjectiles <= 3 && Rand.getDouble() < 0.25f;
		if (homing)
		{
			this.addAbility("HOMING");
		}
		lifeTime = 600;
		shootSpeed = Rand.getDouble(50, 80);
		// shootSpeed is the reload time in update units, so these multipliers slow firing: a roll
		// of 60 becomes 108 on level 1. Since even 50 scales to 90 or 70, MINIGUN can only appear
		// from level 3.
		if (this.game.getLevel() == 1)
		{
			shootSpeed *= 1.8f;
		}
		else if (this.game.getLevel() == 2)
		{
			shootSpeed *= 1.4f;
		}
		shootReload = 0;
		if (shootSpeed < 60)
		{
			this.addAbility("MINIGUN");
		}
		locked = false;
		done = false;
		float moveTypeRand = Rand.getDouble();
		// A second sibling copies its brother's move type so the pair moves alike.
		if (bro != null)
		{
			moveType = bro.moveType;
		}
		else if (moveTypeRand <= 0.4f)
		{
			moveType = MoveType.circle;
		}
		else if (moveTypeRand <= 0.7f)
		{
			moveType = MoveType.straight;
		}
		else
		{
			moveType = MoveType.straightLookAhead;
			if (!homing)
			{
				nProjectiles = Rand.getInt(4, 6);
			}
		}
		distanceFromPlayer = Rand.getDouble(300, 450);
		// In a pair the first boss holds closer (300..350) and the second farther (400..450),
		// though straight move types overwrite this below.
		if (siblings == 2)
		{
			if (bro == null)
			{
				distanceFromPlayer = Rand.getDouble(300, 350);
			}
			if (bro != null)
			{
				distanceFromPlayer = Rand.getDouble(400, 450);
			}
		}
		if (this.moveType == MoveType.straight || this.moveType == MoveType.straightLookAhead)
		{
			distanceFromPlayer = Rand.getDouble(275, 420);
		}
		if (this.moveType == MoveType.circle)
		{
			// Circling strafe speed is an angular rate in radians, about 0.01 per update unit, in a
			// random direction.
			strafeSpeed = Rand.getSign() * (0.01f + Rand.getNormDouble() * 0.002f);
		}
		else
		{
			strafeSpeed = Rand.getDouble(1, 2);
		}
		missileDelay = 0;
		// BURST spaces the shots of a volley by missileDelay; without it, a volley of five or more
		// counts as SPRAY.
		if (nProjectiles >= 3 && Rand.getDouble() < 0.4f)
		{
			missileDelay = Rand.getDouble(5, 8);
			missileDelayDirection = Rand.getBoolean();
			this.addAbility("BURST");
		}
		else if (nProjectiles >= 5)
		{
			this.addAbility("SPRAY");
		}
		turnSpeed = Rand.getDouble(0.01f, 0.02f);
		if (siblings > 1)
		{
			this.addAbility("BRO");
		}
	}

	public virtual void init()
	{
		int bodyType = Rand.getInt(0, game.globals.bossPrefabs.Length - 2);
		// A 5% roll swaps in the last prefab as a rare body.
		if (Rand.getDouble() < 0.05f)
		{
			bodyType = game.globals.bossPrefabs.Length - 1;
		}
		shape = (GameObject) GameObject.Instantiate(game.globals.bossPrefabs[bodyType]);
		shape.transform.position = loc;
		shape.transform.localScale = new Vector3(size * 2, size * 2, size * 2);
		shape.transform.eulerAngles = new Vector3(0, 0, (lookDirection * 180 / (float) Math.PI) + 180);
		// The boss and missile materials are shared, so recolouring them gives every object using
		// them this boss's colour.
		for (int i = 0; i < game.globals.bossMaterials.Length; i++)
		{
			game.globals.bossMaterials[i].color = color;
		}
		game.globals.missileMaterial.color = color;
		shape.transform.Find("model").localEulerAngles = new Vector3(-31.0f, Rand.getDouble(40, 110), 66.0f);
	}

	public virtual void update(float dt, bool tick)
	{
		Vector3 playerLoc = this.game.getPlayer().getLoc();
		Vector3 toPlayer = playerLoc - loc;
		float distance = toPlayer.magnitude;
		lifeTime -= dt;
		// Runs once: the boss turns around and from then on leaves at moveSpeed.
		if (!done && lifeTime <= 0)
		{
			lookDirection += (float) Math.PI;
			done = true;
		}
		float speed;
		if (done)
		{
			speed = moveSpeed;
			loc += new Vector3(speed * Mathf.Cos(lookDirection) * dt, speed * Mathf.Sin(lookDirection) * dt, 0);
			if (distance > 1000)
			{
				dead = true;
			}
		}
		else if (locked)
		{
			if (moveType == MoveType.circle)
			{
				// lookDirection faces the player, so the boss's angle around the player is
				// lookDirection + pi. It is wrapped into -pi..pi and held between 45 and 135
				// degrees, which keeps the boss above the player, and the strafe reverses at each
				// bound; lookDirection = -pi/2 gives pi/2, straight above.
				lookDirection += strafeSpeed * dt;
				float angleToPlayer = lookDirection + (float) Math.PI;
				if (angleToPlayer > (float) Math.PI)
				{
					angleToPlayer -= 2 * (float) Math.PI;
				}
				else if (angleToPlayer < -(float) Math.PI)
				{
					angleToPlayer += 2 * (float) Math.PI;
				}
				if (angleToPlayer < Mathf.PI / 4)
				{
					angleToPlayer = Mathf.PI / 4;
					strafeSpeed = -strafeSpeed;
				}
				else if (angleToPlayer > 3 * Mathf.PI / 4)
				{
					angleToPlayer = 3 * Mathf.PI / 4;
					strafeSpeed = -strafeSpeed;
				}
				lookDirection = angleToPlayer + (float) Math.PI;
				loc = new Vector3(playerLoc.x + distanceFromPlayer * Mathf.Cos(angleToPlayer), playerLoc.y + distanceFromPlayer * Mathf.Sin(angleToPlayer), loc.z);
			}
			else if (moveType == MoveType.straight || moveType == MoveType.straightLookAhead)
			{
				if (moveType == MoveType.straight)
				{
					lookDirection = Mathf.Atan2(toPlayer.y, toPlayer.x);
				}
				else
				{
					lookDirection = -Mathf.PI / 2;
				}
				float relativeX = toPlayer.x;
				// Reverses the strafe once the boss is more than 150 units to either side of the
				// player while still moving away.
				if ((relativeX > 150 && strafeSpeed < 0) || (relativeX < -150 && strafeSpeed > 0))
				{
					strafeSpeed = -strafeSpeed;
				}
				// Adds the player's movement since the last update, so the boss keeps its offset
				// while strafing; y keeps its offset from the player.
				loc = new Vector3(loc.x + strafeSpeed * dt + (playerLoc.x - prevPlayerLoc.x), playerLoc.y + (loc.y - prevPlayerLoc.y), loc.z);
			}
		}
		else
		{
			if (loc.y - playerLoc.y > distanceFromPlayer)
			{
				lookDirection = Mathf.Atan2(toPlayer.y, toPlayer.x);
				// Speed is the remaining gap, capped at moveSpeed, so the approach slows as the
				// gap closes.
				speed = distance - distanceFromPlayer;
				if (speed > moveSpeed)
				{
					speed = moveSpeed;
				}
				loc += new Vector3(speed * Mathf.Cos(lookDirection) * dt, speed * Mathf.Sin(lookDirection) * dt, 0);
			}
			else
			{
				locked = true;
				prevPlayerLoc = playerLoc;
			}
		}
		// Contact means the boss and player circles overlap, which ends the game.
		if (distance < size + game.getPlayer().size)
		{
			this.game.setGameOver("you ran into a boss");
		}
		shape.transform.position = loc;
		shape.transform.eulerAngles = new Vector3(0, 0, (lookDirection * 180 / (float) Math.PI) + 180);
		// Saved every update so the strafing branch can add the player's movement per update.
		prevPlayerLoc = playerLoc;
		if (shootReload > 0)
		{
			shootReload -= dt;
		}
	}

	public virtual void addAbility(string ability)
	{
		abilities.Add(ability);
	}

	/// <summary>
	/// Joins abilities two to a line: a space after even indices, a newline after odd ones, nothing
	/// after the last. For example FAST, BURST, BRO gives "FAST BURST\nBRO", and with no abilities
	/// the result is a single space.
	/// </summary>
	public virtual string getDescription()
	{
		string description = String.Empty;
		for (int i = 0; i < abilities.length; i++)
		{
			description += (string) abilities[i];
			if (i == abilities.length - 1)
			{
				continue;
			}
			if (i % 2 == 1)
			{
				description += "\n";
			}
			else
			{
				description += " ";
			}
		}
		if (description.Length == 0)
		{
			description = " ";
		}
		return description;
	}

	/// <summary>
	/// Fires only while locked and before lifeTime runs out; each volley sets the next reload to
	/// shootSpeed times a random 0.3..1.3.
	/// </summary>
	public virtual void updateToRythm(int frequency)
	{
		if (!done && lifeTime > 0)
		{
			if (locked)
			{
				if (shootReload <= 0)
				{
					shootReload = shootSpeed;
					shootReload *= Rand.getDouble(0.3f, 1.3f);
					((BossMissileLauncher) shape.GetComponent(typeof(BossMissileLauncher))).launchMissiles(this);
					((SoundPlayer) shape.GetComponent(typeof(SoundPlayer))).play(0);
				}
			}
		}
	}

	public virtual void destroy()
	{
		GameObject.Destroy(shape);
	}

	public virtual bool isDead()
	{
		return dead;
	}

	public virtual Vector3 getLoc()
	{
		return loc;
	}
}
