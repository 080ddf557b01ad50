/*
 * Controls one torus on a Cancer, which init makes one of three kinds from the game modes. A
 * swimmer turns a quarter turn on alternate beats, a closer shifts along z while the player is
 * near, and the rest stay still. update scales the torus with the cancer's growth, spends any
 * pending rotation and z travel, and drops it when the cancer is dying. updateToRythm only sets
 * the amounts that update spends. Both hit and the cancer's death go through the shape's Faller.
 */
using System;
using UnityEngine;

[System.Serializable]
public class Tunnel : Drawable, DamageTaker{

	public Game game;
	public Cancer cancer;

	public Vector3 loc;
	public float radius;
	public float rotation, rotationSpeed;
	public float closeSpeed;
	
	public bool smallTunnel;
	public bool closer = false;
	public int closeDepth = 0;
	
	public bool swimmer = false;
    public float rotationLeft;
	public float radiusMultiplier = 1;

    public GameObject shape;

    public Tunnel (Game game, Cancer cancer, bool smallTunnel){
        this.game = game;
        this.cancer = cancer;

        this.smallTunnel = smallTunnel;
    }
	
	public void init(){
		if (!smallTunnel)
			if (game.hasMode("swimmingtunnel"))
				if (Rand.getDouble() < 0.3f)
					swimmer = true;

		radius = Rand.getDouble(cancer.getTargetRadius() / 2, cancer.getTargetRadius() * 0.8f);
		if (swimmer)
			radius = cancer.getTargetRadius() * Rand.getDouble(0.35f, 0.5f);
		
		// Example: a target radius of 300 and a radius of 200 give dirLimit (300 − 200) × 0.8 =
		// 80, so a larger tunnel gets less room to shift.
		float dirLimit = (cancer.getTargetRadius() - radius) * 0.8f;
		loc = (cancer.getLoc() + new Vector3(Rand.getDouble(-dirLimit, dirLimit), Rand.getDouble(-dirLimit, dirLimit)));
		
		if (swimmer)
			loc.z = loc.z - radius / 6;
		
		// Results 0, 1 and 2 give starting angles of −π/8, 3π/8 and 11π/8.
		int direction = Rand.getInt(0, 2);
        if (direction == 2)
            rotation = 11 * (float) Math.PI / 8;
        else
            rotation = direction * (float) Math.PI / 2 - (float) Math.PI / 8;
		
		rotationSpeed = 0;
		if (swimmer)
			rotationSpeed = 0.2f;
		
		// Small tunnels shrink only after the placement limit was worked out from the full radius.
		if (smallTunnel)
			radius *= Rand.getDouble(0.3f, 0.7f);
		
		if (!smallTunnel)
			if (!swimmer)
				if (game.hasMode("closingtunnel"))
					if (Rand.getDouble() < 0.3f){
						closer = true;
						// A closer travels 90% of its radius in z, e.g. 180 for a radius of 200.
						closeDepth = (int) (radius * 0.9f);
                        rotation = 7 * (float) Math.PI / 8;
					}	
		
		shape = (GameObject) GameObject.Instantiate(game.globals.tunnelPrefab, loc, Quaternion.identity);
		Damager damager = (Damager) shape.transform.Find("rotation-z").transform.Find("torus").GetComponent(typeof(Damager));
		damager.init(this, game.getPlayer(), "you hit a Torussian!");
		     
		float angle = cancer.getParentAngle();
		shape.transform.eulerAngles = (new Vector3(0, 0, angle * 180 / (float) Math.PI - 90));
		
	}

	public void update(float dt, bool tick){
		if (!shape.GetComponent<Faller>().isFalling()){
			float ratio = cancer.getGrowthRatio();
            if (!cancer.isFullGrown())
                shape.transform.localScale = new Vector3(ratio * radius, ratio * radius, ratio * radius);
            else{
                if (!Mathf.Approximately(shape.transform.localScale.x, ratio * radius))
                    shape.transform.localScale = new Vector3(ratio * radius, ratio * radius, ratio * radius);
            }

			// Swimmers spend rotationLeft at 0.2 per update, so π/2 lasts eight updates and turns
			// 1.6 radians.
			if (rotationLeft > 0){
				rotation = rotation + rotationSpeed;
				rotationLeft -= rotationSpeed;
			}

			if (swimmer)
                shape.transform.Find("rotation-z").transform.localEulerAngles = new Vector3(rotation *180/(float) Math.PI, 90, 90);
			else
                shape.transform.Find("rotation-z").transform.localEulerAngles = new Vector3(0, rotation*180/(float) Math.PI, 0);

			if (closeDepth > 0){
				float depth = shape.transform.position.z + closeSpeed;
                Vector3 position = shape.transform.position;
                position.z = depth;
                shape.transform.position = position;
				// closeSpeed stays zero until updateToRythm finds the player within 300, so this
				// travel is only spent from then on.
				closeDepth = (int) (closeDepth-closeSpeed);
			}
            
            if (cancer.isDying()){
                shape.GetComponent<Faller>().fall();
                UnityEngine.Object.Destroy(shape.transform.Find("rotation-z/torus").GetComponent<Collider>());
            }
		}
	}
			
	public void updateToRythm(int frequency){
		if (closer){
			float distance = Vector.Distance2D(loc, game.player.getLoc());
			if (distance < 300)
				closeSpeed = Rand.getDouble(2f, 2.5f);
		}
			
		// World alternates frequency between 0 and 1, so a swimmer gets a new quarter turn on
		// every other beat.
		if (frequency == 0 && swimmer){
			rotationLeft = (float) Math.PI/2;
		}
	}

	public Vector3 getLoc(){
		return loc;
	}

	public bool isDead(){
		return shape.GetComponent<Faller>().isDead();
	}

	public bool isDamaging(){
		return !shape.GetComponent<Faller>().isFalling();
	}

	public void hit(){
		shape.GetComponent<SoundPlayer>().play();
		shape.GetComponent<Faller>().fall();

		SquareParticle[] particles = SquareParticle.spawn(game, loc, game.globals.tunnelMaterial, Rand.getInt(40, 50));
		foreach (SquareParticle particle in particles)
			particle.moveSpeed = particle.moveSpeed * 3;

		UnityEngine.Object.Destroy(shape.GetComponent<Damager>());
		UnityEngine.Object.Destroy(shape.GetComponent<Collider>());
    }

	public void destroy(){
        UnityEngine.Object.Destroy(shape);
	}
}
