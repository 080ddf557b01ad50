/*
 * A boss projectile managed by the game world. The constructor copies its settings from the boss.
 * Each call to update waits out any delay, creates the missile's shape, and then either splits it
 * into a fan of new missiles or moves it and damages the player on contact. Homing missiles steer
 * toward the player, while the others may zigzag around their launch direction. The missile only
 * marks itself dead, and destroy frees its shape.
 */
using UnityEngine;

[System.Serializable]
public class Missile : Drawable{
	public Game game;	
	public Vector3 loc;
	public float dir;
	public float originalDir;
	public Color color;
	public bool homing;
	public bool dead;
	public float moveSpeed;
	public float turnSpeed;
	public float size;
	public float delay;
	public Boss boss;
	public int nSplit;
	public float initialDistance;
	public GameObject shape;
	
	public Missile (Game game, Vector3 loc, float dir, Boss boss) { 
		this.game = game;
		this.boss = boss;
		this.loc = loc;
		this.dir = dir;
		this.originalDir = dir;
		// The colour is the boss colour lightened by 0.3 per channel and capped at 1.
		this.color = new Color(
			Mathf.Min(1,boss.color.r + 0.3f), 
			Mathf.Min(1,boss.color.g + 0.3f),
			Mathf.Min(1,boss.color.b + 0.3f));
		this.homing = boss.homing;
		
		if (this.homing) {
			var player = this.game.getPlayer();
			var diffVector = player.getLoc() - this.loc;
			// Homing missiles start aimed at the player with up to half a radian of random error
			// either way.
			this.dir = Mathf.Atan2(diffVector.y, diffVector.x) + Rand.getDouble(-0.5f,0.5f);
		}
		this.dead = false;
		this.moveSpeed = boss.projectileSpeed;
		this.turnSpeed = 0.02f;
		this.size = 10;
		this.shape = null;
		this.delay = 0;
		
		this.nSplit = boss.missileSplit;
		// The distance to the player at launch, used later to decide when to split.
		this.initialDistance = Vector3.Distance(this.game.getPlayer().getLoc(), this.loc);
	}
	
	
	
	public virtual void setDelay (float delay) {
		this.delay = delay;
	}
	
	
	public virtual void init () {		
	}
	
	
	public virtual void update (float dt, bool tick) {
		this.delay -= dt;
		// The shape is created on the first update after the delay runs out; until then the
		// missile neither moves nor hits.
		if (this.delay < 0 && this.shape == null) {
			this.shape = (GameObject)Object.Instantiate(this.game.globals.missilePrefab);
			this.shape.transform.localScale = new Vector3(this.size, this.size, this.size);
			this.shape.transform.position = this.loc;
			this.shape.transform.eulerAngles = new Vector3(0,0,this.dir*180/Mathf.PI+90);
			this.shape.renderer.material = this.game.globals.missileMaterial;
		}
		else if (this.delay >= 0)
			return;
		
		var player = this.game.getPlayer();
		var diffVector = player.getLoc() - this.loc;
		var magnitude = diffVector.magnitude;
		
		//If it must split
		if (this.nSplit > 1 && magnitude / this.initialDistance < 0.7f) {
			// The missile splits once the player is closer than 70% of the launch distance; from a
			// launch distance of 500, that means below 350.
			var splitAngle = 2.0f;
			// The fan spans 2 radians: with nSplit 3 the step is about 0.667, giving offsets of
			// -0.667, 0 and +0.667 around dir.
			var angleStep = splitAngle / this.nSplit;
			for (var i=0; i < this.nSplit; i++) {
				//Find the direction for the new projectile
				var angle = this.dir - angleStep * (this.nSplit - 1)/2 + angleStep * i;
				//Create the new projectile
				var missile = new Missile(this.game, new Vector3(loc.x,loc.y,loc.z), angle, this.boss);
				// Children get nSplit 1, so they never split again.
				missile.nSplit = 1;
				//Add the new projectile
				this.game.world.addDrawable(missile);
			}
			//Surprise particles
			var particles = SquareParticle.spawn(this.game, this.loc, this.game.globals.missileMaterial, 4);
			foreach (var particle in particles) {
				particle.maxAge *= 0.4f;
			}
			//Destroy the original
			this.dead = true;
		}
		//But in other case, just move to the player
		else {
			this.moveSpeed += this.boss.missileAcceleration*dt;
			if (this.homing) {
				var desiredDir = Mathf.Atan2(diffVector.y, diffVector.x);
				// Turns toward the player by turnSpeed per frame unit; when the gap exceeds pi the
				// turn is reversed to go the shorter way round.
				var sign = (desiredDir >= this.dir) ? this.turnSpeed : -this.turnSpeed;
				
				if (Mathf.Abs(desiredDir-this.dir) > Mathf.PI) sign = -sign;
				
				this.dir += sign*dt;
				
				this.loc = this.loc + new Vector3(this.moveSpeed * Mathf.Cos(dir) * dt, this.moveSpeed * Mathf.Sin(dir) * dt,0);
				
				// Homing stops for good once the player is more than 50 units above the missile in
				// y.
				if (player.getLoc().y > this.loc.y + 50)
					this.homing = false;
			}
			else {
				if (this.boss.zigZag) {
					// PingPong with division gives a triangle wave from -1 to 1 with a period of
					// twice zigZagSpeed, which is then scaled to plus or minus zigZagAngle.
					var zigness = Mathf.PingPong(Time.time, this.boss.zigZagSpeed)/this.boss.zigZagSpeed * 2.0f - 1.0f;
					zigness *= this.boss.zigZagAngle;
					this.dir = this.originalDir + zigness;
				}
				this.loc = this.loc + new Vector3(this.moveSpeed * Mathf.Cos(dir) * dt, this.moveSpeed * Mathf.Sin(dir) * dt,0);
			}
			
			// No hit is checked while the player is jumping.
			if (player.isJumping()) {
				
			}
			else if (magnitude < (player.size + this.size)) {
				// A hit needs the centres to be closer than the two sizes combined; it deals 0.5
				// damage, plays the shape's sound and ends the missile.
				player.damage(0.5f,"a boss killed you!");
				((SoundPlayer)this.shape.GetComponent(typeof(SoundPlayer))).play();
				this.dead = true;
			}			
			this.shape.transform.position = this.loc;
			this.shape.transform.eulerAngles = new Vector3(0,0,this.dir*180/Mathf.PI+90);
		}
		
	}
	
	public virtual void updateToRythm(int frequency) {
	}	
	
	
	public virtual bool isDead () {
		return this.dead;
	}
	
	public virtual Vector3 getLoc () {
		return this.loc;
	}
	

	
	public virtual void destroy () {
		Object.Destroy(this.shape);
	}
}
