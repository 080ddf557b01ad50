/*
 * Drives one pillar enemy that stands on a Cancer platform. init places it at a random point
 * inside the platform and sets its size and behaviour flags from the active game modes. update
 * turns it toward the player each frame and animates its duck, headbang or jump from phaseTime.
 * updateToRythm restarts that phase on beats. hit and a dying Cancer both hand the model to its
 * Faller component. After that, update does nothing and isDead reports the Faller's state. The
 * Cancer's growth ratio scales the model, so the pillar grows with its platform.
 */
using UnityEngine;
using System;

[System.Serializable]
public class Pillar : Drawable, DamageTaker {
	
	public Game game;
	public Cancer cancer;
	
	public bool dead;
	
	public Vector3 loc;
	public float direction;
	public float directionChangeSpeed;
	public float moveSpeed;
	public float length;
	public float size;
	
	public bool moving;
	public int moveTicks;
	public int moveTimer;
	
	public bool jumping;
	public float phaseTime;
	public int jumpTimer;
	
	public bool rabies;
	
	public GameObject shape;
	
	/// <summary>
	/// Each Lerp pairs phase times with values: a duck scale, a headbang lift and a jump lift. The
	/// phase time in update indexes all three.
	/// </summary>
	public Lerp duckLerp = new Lerp(new float[] { 0, 20, 40, }, new float[] { 1, 0.6f, 1 });
	public Lerp headbangZLerp = new Lerp(new float[] { 20, 60, 100 }, new float[] { 0, 20, 0 });
	public Lerp jumpZLerp = new Lerp(new float[] { 20, 40, 60 }, new float[] { 0, 100, 0 });
	
	public Pillar(Game game, Cancer cancer) {
		this.game = game;
		this.cancer = cancer;
		
		// The position starts at the Cancer's location. init then offsets it.
		loc = this.cancer.getLoc();
	}
	
	public virtual void init() {
		Player player = this.game.getPlayer();
		
		shape = (GameObject) GameObject.Instantiate(this.game.globals.pillarPrefab);
		
		// The angle and the distance are both drawn uniformly, so pillars gather more thickly near
		// the centre. The 0.7 factor keeps them within 70% of the target radius.
		float angle = Rand.getDouble(0, Mathf.PI * 2);
		float distanceFromMiddle = Rand.getDouble(0, this.cancer.getTargetRadius() * 0.7f);
		
		loc.x = loc.x + distanceFromMiddle * Mathf.Cos(angle);
		loc.y = loc.y + distanceFromMiddle * Mathf.Sin(angle);
		
		shape.transform.position = loc;
		
		Vector3 difference = player.getLoc() - loc;
		angle = Mathf.Atan2(difference.y, difference.x);
		shape.transform.eulerAngles = new Vector3(0, 0, angle * 180 / Mathf.PI);
		
		// The depth axis is scaled to 0.7 of the size. The "bigpillar" mode widens the upper bound
		// from 30 to 45.
		size = Rand.getDouble(20.0f, 30.0f);
		
		if ( game.hasMode("bigpillar"))
			size = Rand.getDouble(20f, 45.0f);
		
		shape.transform.localScale = new Vector3(size, size, size * 0.7f);
		
		((Damager)shape.transform.Find("rotation").Find("collider").GetComponent(typeof(Damager))).init(this, game.getPlayer(), "you hit a Pylonian!");
		
		moving = false;
		
		// With "movingpillar", about half the pillars move, at 2 units per update, or 3 with
		// "fastpillar". They start in a jump at phase 0.
		if ( game.hasMode("movingpillar") && Rand.getDouble() < 0.5f ) {
			moving = true;
			moveSpeed = 2.0f;
			
			if ( game.hasMode("fastpillar") )
				moveSpeed = 3.0f;
			
			jumping = true;
			phaseTime = 0;
		} 
		
		// This block runs after the moving roll, so "rabiespillar" makes every pillar move at
		// speed 3 whatever that roll gave. It also swaps the shared material.
		if ( game.hasMode("rabiespillar")) {
			rabies = true;
			moving = true;
			moveSpeed = 3.0f;
			
			jumping = true;
			phaseTime = 0;
			
			shape.transform.Find("rotation").Find("headbang").Find("model").renderer.sharedMaterial = game.globals.pillarRabiesMaterial;
		}
	}
	
	public virtual void update(float dt, bool tick) {
		// All animation stops once the Faller has started falling, whether from hit or from a
		// dying Cancer.
		if ( !((Faller)shape.GetComponent(typeof(Faller))).isFalling() ) {
			Player player = game.getPlayer();
			
			Vector3 difference = player.getLoc() - loc;
			float angle = Mathf.Atan2(difference.y, difference.x);
			
			shape.transform.eulerAngles = new Vector3(0, 0, angle * 180 / Mathf.PI);
			
			if ( cancer.isDying() )
				((Faller)shape.GetComponent(typeof(Faller))).fall();
			
			phaseTime += dt;
			
			// Rabid pillars add dt twice, so they run through their animation at double speed.
			if ( rabies )
				phaseTime += dt;
			
			float duckRatio = duckLerp.interpolate(phaseTime);
			
			float zOffset = 0;
			if ( jumping )
				zOffset = jumpZLerp.interpolate(phaseTime);
			else
				zOffset = headbangZLerp.interpolate(phaseTime);
			
			float growthRatio = cancer.getGrowthRatio();
			shape.transform.Find("rotation").Find("headbang").localScale = new Vector3(growthRatio, growthRatio, growthRatio * duckRatio);
			
			// Movement toward the player happens only while 40 <= phaseTime <= 60. The step is
			// moveSpeed per update and is not scaled by dt. Once the phase passes 60, jumping is
			// cleared, so later beats can restart it.
			if ( moving && !(phaseTime < 40 || phaseTime > 60) ) {
				loc.x = loc.x + moveSpeed * Mathf.Cos(angle);
				loc.y = loc.y + moveSpeed * Mathf.Sin(angle);
			} else if ( phaseTime > 60) {
				jumping = false;
			}
			
			// The offset is subtracted from z, so a positive lift moves the model toward negative
			// z, which is upward in this game.
			shape.transform.position = new Vector3(loc.x, loc.y, loc.z - zOffset);
		}
	}
	
	public virtual void updateToRythm(int frequency) {
		// Only beats with frequency 0 count, and only when no jump is under way. Each such beat
		// restarts the phase. Moving pillars jump on every one. For a stationary pillar, jumping
		// is set only on the beat where jumpTimer equals exactly 2, and other beats replay the
		// headbang.
		if ( frequency == 0 ) {
			if ( !jumping ) {
				phaseTime = 0;
				
				if ( moving )
					jumping = true;
				else {
					jumpTimer++;
					
					if ( jumpTimer == 2 )
						jumping = true;
				}
			}
		}
	}
	
	public virtual Vector3 getLoc() {
		return loc;
	}
	
	public virtual bool isDead() {
		return ((Faller)shape.GetComponent(typeof(Faller))).isDead();
	}
	
	/// <summary>
	/// A pillar hurts the player only until its Faller starts falling.
	/// </summary>
	public virtual bool isDamaging() {
		return !((Faller)shape.GetComponent(typeof(Faller))).isFalling();
	}
	
	/// <summary>
	/// Plays the hit sound, starts the fall and bursts 40 to 50 particles in the pillar's material.
	/// </summary>
	public virtual void hit() {
		((SoundPlayer)shape.GetComponent(typeof(SoundPlayer))).play();
		((Faller)shape.GetComponent(typeof(Faller))).fall();
		
		SquareParticle.spawn(game, loc, game.globals.pillarMaterial, Rand.getInt(40, 50));
	}
	
	public virtual void destroy() {
		GameObject.Destroy(shape);
	}
}
