/*
 * Simulates the player ball and its heart display. Each update first casts a ray along +z onto the
 * Cancer layer to find the platform under the ball. It then runs a moving, jumping and falling
 * state machine in which smaller z is higher: jumping lowers loc.z and raises currentHeight. It
 * regenerates hearts on a timer, steers from touch or keyboard axes, rolls the sphere model and
 * records recent positions in lastLocs. generateTrace turns those positions into a tapering trail
 * mesh. The game calls init once before update, because init creates the shape, trace, touch
 * interpreter and hearts that update and destroy use.
 */
using UnityEngine;
using System;

[System.Serializable]
public class Player : Drawable {
	
	public Game game;
	public Vector3 loc;
	
	/// <summary>
	/// This is the radius. The model's scale is twice this value, and the "big" and "bigger" modes
	/// override it each frame.
	/// </summary>
	public int size = 24;
	
	public Movement state = Movement.moving;
	public bool moving;
	public int moveSpeed = 4;
	public float moveDirection;
	public float turnSpeed = 0.025f;
	public float turn;
	
	public float currentHeight;
	public int minJumpHeight = 150;
	
	public float maxJumpScale = 2;	// scale of the player when it is at its max height
	public float jumpSpeed = 7.5f;
	public bool firstJump = true;
	
	public int health = 3;
	public int maxHealth = 3;
	public float healTime = 120; // how many seconds of no damage to take to get 1 heart back
	public float healTimer;
	
	public int fallSpeed = 9;
	public bool farFall;
	public int farFallSpeed = 11;
	
	public float fallingToDeathCountdown;
	public bool dying;
	
	public Color color = new Color(0, 0.666f, 0);
	/// <summary>
	/// The trail history. The constructor seeds it with the start position, so generateTrace and
	/// getLastLoc always have an element at index 0. update caps it at 20 entries.
	/// </summary>
	public UnityScript.Lang.Array lastLocs = new UnityScript.Lang.Array();
	public int playerTrackTicks = 5;
	
	public bool touchFound;
	public Vector2 touchLoc;
	
	public GameObject shape;
	public GameObject trace;
	
	public TouchInterpreter touchInterpreter;

	public Transform platform;
	
	public UISprite[] heartsBackground;
	public UIProgressBar[] hearts;
	
	public Player(Game game, Vector3 loc) {
		this.game = game;
		this.loc = loc;
		this.lastLocs.push(this.loc);
	}
	
	public virtual void init() {
		shape = (GameObject) GameObject.Instantiate(game.globals.playerPrefab);
		
		shape.transform.position = loc;
		shape.transform.localScale = new Vector3(size * 2, size * 2, size * 2);
		
		((PlayerCollider)shape.GetComponent(typeof(PlayerCollider))).init(game, this);
		
		Transform spinningObject = shape.transform.Find("Sphere");
		spinningObject.transform.Rotate(0, 50 * 3, 0);
		
		moveDirection = Mathf.PI / 2;
		
		shape.transform.eulerAngles = new Vector3(0, 0, moveDirection * 180 / Mathf.PI);
		
		if ( game.isMobile() ) {
			touchInterpreter = (TouchInterpreter)shape.AddComponent(typeof(TouchInterpreter));
			touchInterpreter.setGame(game);
		}
		
		trace = (GameObject) GameObject.Instantiate(game.globals.playerTracePrefab);
		game.globals.playerTraceMaterial.color = new Color(1, 1, 1, 0.5f);
		game.globals.playerParticleMaterial.color = new Color(1, 1, 1, 1);

		initGUI();
	}
	
	public virtual void update(float dt, bool tick) {
		// Nothing runs during the game's first two ticks.
		if ( game.tick <= 2 ) // sloppy fix for a bug where the player would fall through the platform on the first frames
			return;
		
		if ( !dying ) {
			platform = null;
			// The ray starts 5000 units toward negative z, which is above the ball, and points
			// along +z, down through every platform. The mask 512 selects layer 9. Each hit must
			// have a Cancer component. The first hit in the array whose isCollision accepts the
			// ball's position becomes the platform.
			Vector3 raycastOrigin = new Vector3(loc.x, loc.y, loc.z - 5000);
			Vector3 raycastDirection = new Vector3(0, 0, 1);
			int layerMask = 512;	// Cancer layer
			RaycastHit[] hits = Physics.RaycastAll(raycastOrigin, raycastDirection, Mathf.Infinity, layerMask);
			
			RaycastHit hit = new RaycastHit();
			Cancer cancer = null;
			for ( int i = 0; i < hits.Length; i++ ) {
				hit = hits[i];
				
				cancer = (Cancer) hit.transform.GetComponent(typeof(Cancer));
				
				if ( cancer.isCollision(loc) ) {
					platform = hit.transform;
					break;
				}
			}
			
			if ( state == Movement.moving ) {
				// Having no platform while moving means the ball walked off an edge. That starts a
				// far fall with sound 3.
				if ( platform == null ) {
					state = Movement.falling;
					farFall = true;
					
					((SoundPlayer)shape.GetComponent(typeof(SoundPlayer))).play(3);
				}
				
				// Being more than 4 * fallSpeed above the platform surface, which is 36 units with
				// the default 9, also starts a fall, for example after the ball rolls from a
				// higher platform onto a lower one.
				if ( platform != null )
					if ( loc.z < platform.position.z - fallSpeed * 4 )
						state = Movement.falling;
			}
		}
		
		// A jump may start only from the moving state in "jump" mode, and only more than 50 units
		// from the origin in the x,y plane. For example, at (30, 40) the distance is exactly 50,
		// so the ball cannot jump. The first jump of a run is reported to the game once.
		if ( state == Movement.moving && game.hasMode("jump") && Vector.Distance2D(loc, Vector3.zero) > 50 ) {
			if ( game.isMobile() ) {
				if ( touchInterpreter.isJumping() ) {
					state = Movement.jumping;
					
					if ( game.hasMode("fly") )
						((SoundPlayer)shape.GetComponent(typeof(SoundPlayer))).play(1, 0.7f);
					else
						((SoundPlayer)shape.GetComponent(typeof(SoundPlayer))).play(0, 0.7f);

					if ( firstJump ) {
						game.firstJump();
						firstJump = false;
					}
				}
			} else {
				float axis = Input.GetAxis("Jump");
	
				if ( axis == 1 ) {
					state = Movement.jumping;

					if ( game.hasMode("fly") )
						((SoundPlayer)shape.GetComponent(typeof(SoundPlayer))).play(1, 0.7f);
					else
						((SoundPlayer)shape.GetComponent(typeof(SoundPlayer))).play(0, 0.7f);
					
					if ( firstJump ) {
						game.firstJump();
						firstJump = false;
					}
				}
			}
		}
		
		if ( state == Movement.falling ) {
			// A far fall drops at 11 per unit of dt instead of 9. currentHeight is clamped at 0 so
			// it never goes negative.
			float drop = (!farFall) ? fallSpeed * dt: farFallSpeed * dt;
			
			loc.z = loc.z + drop;
			currentHeight = currentHeight - drop;
			
			if ( currentHeight < 0 )
				currentHeight = 0;
			
			// Landing snaps the ball onto the surface and returns it to moving. The landing
			// particles start one radius out from the centre and move five times faster, so they
			// spread in a ring.
			if ( !dying && platform != null )
				if ( loc.z >= platform.position.z ) {
					loc.z = platform.position.z;
					state = Movement.moving;
					farFall = false;
					
					game.shake();
					((SoundPlayer)shape.GetComponent(typeof(SoundPlayer))).play(2, 1.0f);
					
					if ( !Options.isLowRes() ) {
						SquareParticle[] particles = SquareParticle.spawn(game, loc, game.globals.cancerMaterial, Rand.getInt(40, 60));
						
						foreach ( SquareParticle particle in particles ) {
							particle.loc = particle.loc + new Vector3(size * Mathf.Cos(particle.direction), size * Mathf.Sin(particle.direction), 0);
							particle.moveSpeed = particle.moveSpeed * 5;
						}
					}
				}
			
			if ( platform != null )
				if ( platform.position.z - loc.z > 300 && !farFall ) {
					farFall = true;
					
					((SoundPlayer)shape.GetComponent(typeof(SoundPlayer))).play(3);
				}
			
			// Reaching ground level with no platform below starts a 75-unit countdown. The game is
			// declared over once the countdown drops below zero. The platform is not looked up
			// again while dying.
			if ( currentHeight <= 0 && platform == null && !dying ) {
				((SoundPlayer)shape.GetComponent(typeof(SoundPlayer))).play(3);
				dying = true;
				fallingToDeathCountdown = 75; // 1 sec
			}
			
			if ( dying ) {
				fallingToDeathCountdown = fallingToDeathCountdown - dt;
				
				if ( fallingToDeathCountdown < 0 )
					game.setGameOver("You fell into the void!");
			}
		} else if ( state == Movement.jumping ) {
			bool jumpingOn = false;
				
			// Below minJumpHeight (150) the ball always keeps rising. Above it, only "fly" mode
			// with the jump input held keeps it rising. So a plain jump peaks just past 150, while
			// flight goes up to getMaxJumpHeight (275). With jumpSpeed 7.5 and dt 1, reaching 150
			// takes 20 updates.
			if ( currentHeight < minJumpHeight ) // nested to prevent if && &&'s
				jumpingOn = true;
			else if ( game.hasMode("fly") )
				if ( game.isMobile() ) {
					if ( touchInterpreter.isJumping() )
						jumpingOn = true;
				} else {
					float axis = Input.GetAxis("Jump");
					
					if ( axis == 1 ) 
						jumpingOn = true;
				}
			
			if ( jumpingOn ) {
				loc.z = loc.z - jumpSpeed * dt;
				currentHeight = currentHeight + jumpSpeed * dt;
			}
			
			float max = getMaxJumpHeight();
			
			if ( !jumpingOn || currentHeight > max )
				state = Movement.falling;
		}
		
		float multiplier = 1; // deperecated
		
		if ( game.hasMode("bigger") )
			size = 36;
		else if ( game.hasMode("big") )
			size = 30;
		
		shape.transform.localScale = new Vector3(size * 2 * multiplier, size * 2 * multiplier, size * 2 * multiplier);
		
		if ( !game.isGameOver() ) {
			// Healing runs on speed-scaled time. While the timer is positive, the hearts are only
			// redrawn. When it reaches 0 below full health, one heart comes back and the timer
			// restarts. At 3 hearts the white colours return, and at 2 the orange ones.
			healTimer = healTimer - (dt * game.getSpeedMultiplier());
			
			if ( healTimer > float.Epsilon ) {
				updateHealthDisplay();
			}
			else if ( healTimer <= 0 ) {
				if ( health < maxHealth ) {
					health++;
					healTimer = healTime;
					
					if ( health == 3 ) {
						game.globals.playerTraceMaterial.color = new Color(1, 1, 1, 0.5f);
						game.globals.playerParticleMaterial.color = new Color(1, 1, 1, 1);
					} if ( health == 2 ) {
						game.globals.playerTraceMaterial.color = new Color(0.8f, 0.47f, 0, 0.5f);
						game.globals.playerParticleMaterial.color = new Color(0.8f, 0.47f, 0, 1);
					}
					
					updateHealthDisplay();
				}
			}
		}
		
		// Permit turning and shooting in the air, as in cancer.
		if ( !farFall && !game.isGameOver() ) {
			// Cyclical loop:
			// Input --sets--> moveDirection <--reads-- draggerSprite (positions it)
			if ( game.isMobile() ) {
				// On mobile this line only ORs in the touch state, so once moving is true it stays
				// true here.
				moving = moving || touchInterpreter.isMoving();

				if ( moving )
					moveDirection = touchInterpreter.getMoveDirection();
				
				// A direction of pi maps to 0, the left end of the arrow, and 0 maps to 1, the
				// right end. For example, with a 200-wide arrow and a 40-wide dragger, the travel
				// is 160, and straight up (pi/2) puts the dragger 80 px from the arrow's left
				// edge.
				float dragInterp = (Mathf.PI - moveDirection) / Mathf.PI; // position along arrow, normalized to (0,1)
				Vector3 draggerLoc = game.draggerSprite.position;
				float draggerSize = game.draggerSprite.width;

				float availableTravel = game.arrowSprite.width - draggerSize;
				float arrowLocLeft = game.arrowSprite.position.x;
			
				draggerLoc.x = arrowLocLeft + dragInterp * availableTravel;
				
				game.draggerSprite.position = draggerLoc;
			} else {
				float horizontal = Input.GetAxis("Horizontal");
				float vertical = Input.GetAxis("Vertical");
				
				// On desktop the ball moves only while an axis is away from zero, and its heading
				// is the angle of the axis vector.
				moving = !Mathf.Approximately(horizontal, 0) || !Mathf.Approximately(vertical, 0);
				
				if ( moving )
					moveDirection = Mathf.Atan2(vertical, horizontal);
			}
			
			if ( moving ) {
				float moveSpeed = getMoveSpeed();
				
				loc = loc + new Vector3((moveSpeed * Mathf.Cos(moveDirection)) * dt, (moveSpeed * Mathf.Sin(moveDirection)) * dt, 0);
				
				Transform spinningObject = shape.transform.Find("Sphere");
				
				// The formula reduces to moveSpeed * dt / size, the rolling angle in radians of a
				// ball of that radius. For example, speed 4, dt 1 and size 24 give 1/6 rad, about
				// 9.5 degrees.
				float phiInc = (((moveSpeed * dt) / (2 * Mathf.PI * size)) * (Mathf.PI * 2));

				spinningObject.transform.Rotate(0, -phiInc * 180 / Mathf.PI, 0);
			}
		}
		
		shape.transform.position = loc;
		shape.transform.eulerAngles = new Vector3(0, 0, moveDirection * 180 / Mathf.PI);
		
		// A trail sample is taken only on ticks divisible by playerTrackTicks (5), and even then
		// only with probability dt. Past 20 entries the oldest is dropped.
		if ( game.tick % playerTrackTicks == 0 && Rand.getDouble() < dt ) {
			lastLocs.push(new Vector3(loc.x, loc.y, loc.z));
			
			if ( lastLocs.length > 20 )
				lastLocs.RemoveAt(0);
		}
		
		if ( moving )
			if ( !farFall || platform == null )
				if ( !Options.isLowRes() && Rand.getDouble() < dt )
					SquareParticle.spawn(game, loc, game.globals.playerParticleMaterial, Rand.getInt(0, 2));
		
		// The camera follows the ground point under the ball (getGroundZ), not the ball itself, so
		// jumps do not move it along z.
		game.globals.cameraTarget.transform.position = new Vector3(loc.x, loc.y, loc.z + currentHeight);
		
		if ( farFall == false )
			generateTrace();
		else
			trace.renderer.enabled = false;
	}
	
	public virtual void updateToRythm(int frequency) {
		
	}
	
	public virtual void generateTrace() {
		Mesh mesh = ((MeshFilter)trace.GetComponent(typeof(MeshFilter))).mesh;
		
		mesh.Clear();
		
		//	bottom of trace
		lastLocs.push(new Vector3(loc.x, loc.y, -3));

		// There are two vertices per point. The first pair both sit at the oldest point, so the
		// trail narrows to nothing there.
		Vector3[] vertices = new Vector3[lastLocs.length * 2];
		
	    Vector3 oldest = (Vector3)lastLocs[0];
		vertices[0] = new Vector3(oldest.x, oldest.y, loc.z - 2.5f);
		vertices[1] = new Vector3(oldest.x, oldest.y, loc.z - 2.5f);
		
		float thickness = 10f;
		
		for ( int i = 1; i < lastLocs.length; i++ ) {
			Vector3 lastCoordinates = (Vector3)lastLocs[i - 1];
			Vector3 point = (Vector3)lastLocs[i];

			Vector3 difference = lastCoordinates - point;
			
			float angle = Mathf.Atan2(difference.y, difference.x) + (Mathf.PI / 2);

			// The half-width grows linearly toward the newest point and is offset at right angles
			// to each segment. With 4 points, including the temporary one, point 2 is offset by 10
			// * 2 / 4 = 5.
			float currentThickness = (thickness * i) / lastLocs.length;

			vertices[i * 2] = new Vector3(point.x + currentThickness * Mathf.Cos(angle), point.y + currentThickness * Mathf.Sin(angle),  loc.z - 2.5f);
			vertices[i * 2 + 1] = new Vector3(point.x - currentThickness * Mathf.Cos(angle), point.y - currentThickness * Mathf.Sin(angle),  loc.z - 2.5f);
		}
		
		lastLocs.pop();
		
		mesh.vertices = vertices;
		
		mesh.uv = null;
		
		// After the pop, lastLocs holds n points and there are 2(n + 1) vertices. The code builds
		// n quads of two triangles each, so the highest index used, 2n + 1, is in range. For
		// example, n = 3 gives 8 vertices and 18 indices.
		int[] indeces = new int[lastLocs.length * 2 * 3];
		
		for ( int i = 0; i < lastLocs.length; i++ ) {
			int offset = i * 2 * 3;
			
			indeces[offset] = 2 * i + 1;
			indeces[offset + 1] = 2 * (i + 1);
			indeces[offset + 2] = 2 * i;
			
			indeces[offset + 3] = 2 * i + 1;
			indeces[offset + 4] = 2 * (i + 1) + 1;
			indeces[offset + 5] = 2 * (i + 1);
		}
		
		mesh.triangles = indeces;
		
		mesh.RecalculateNormals();

		((MeshFilter)trace.GetComponent(typeof(MeshFilter))).mesh = mesh;
		
		// Speed boosts tint the trail green. Otherwise only full health resets it to white, so
		// damage colours last until health is full again. In low-res mode the opaque particle
		// material is used instead.
		if ( game.hasMode("megaspeedboost") )
			game.globals.playerTraceMaterial.color = new Color(0, 1, 0, 0.6f);
		else if ( game.hasMode("speedboost") )
			game.globals.playerTraceMaterial.color = new Color(0, 1, 0, 0.3f);
		else if ( health == maxHealth )
			game.globals.playerTraceMaterial.color = new Color(1, 1, 1, 0.5f);
		
		if ( !Options.isTransparency() )
			trace.renderer.sharedMaterial = game.globals.playerParticleMaterial;
		else
			trace.renderer.sharedMaterial = game.globals.playerTraceMaterial;
		trace.renderer.enabled = true;
	}
	
	public virtual Vector3 getLoc() {
		return loc;
	}
	
	public virtual float getMoveSpeed() {
		float moveSpeed = this.moveSpeed;
		
		if ( game.hasMode("megaspeedboost") )
			moveSpeed = moveSpeed * 1.35f;
		else if ( game.hasMode("speedboost") )
			moveSpeed = moveSpeed * 1.25f;
		
		return (moveSpeed * game.getSpeedMultiplier());
	}
	
	public virtual Vector3 getLastLoc(float nTicksPast) {
		// Ticks are converted to trail samples, which are playerTrackTicks apart, and clamped to
		// the oldest one. For example, 12 ticks gives 2 samples back, which is index length - 3.
		float pointsPast = Mathf.Floor(nTicksPast / playerTrackTicks);
			
		if ( pointsPast > lastLocs.length - 1 )
			pointsPast = lastLocs.length - 1;
		
		return (Vector3) lastLocs[(int) (lastLocs.length - 1 - pointsPast)];
	}
	
	public virtual bool isDead() {
		return health <= 0;
	}
	
	public virtual bool isJumping() {
		return (state == Movement.jumping || state == Movement.falling);
	}
	
	public virtual void damage(float damage, string reason) {
		// The damage amount is ignored. Every hit costs exactly one heart and restarts the heal
		// timer. Hearts 2 and 1 recolour the trail and flash the screen, and 0 ends the game with
		// the given reason.
		health = health - 1;
		healTimer = healTime;
		
		if ( health == 2 ) {
			game.globals.playerTraceMaterial.color = new Color(0.8f, 0.47f, 0, 0.5f);
			game.globals.playerParticleMaterial.color = new Color(0.8f, 0.47f, 0, 1);
			
			game.flash(new Color(0.8f, 0.47f, 0));
		} else if ( health == 1 ) {
			game.globals.playerTraceMaterial.color = new Color(0.8f, 0, 0, 0.5f);
			game.globals.playerParticleMaterial.color = new Color(0.8f, 0, 0, 1);
			
			game.flash(new Color(0.8f, 0, 0));
		} else if ( health == 0 )
			game.setGameOver(reason);
		
		updateHealthDisplay();
		
		game.reportDamage();
	}
	
	public virtual void updateHealthDisplay() {
		for ( int i = 0; i < maxHealth; i++ ) {
			hearts[i].hidden = i > health;
			
			// Hearts below the current health are full. The heart at that index shows the heal
			// progress, for example 1 - 30 / 120 = 0.75. Hearts above it are hidden along with
			// their backgrounds. At full health the loop never reaches the progress case.
			if ( i < health ) {
				hearts[i].hidden = false;
				hearts[i].value = 1;
			} else if ( i == health ) {
				float healthRatio = 1 - healTimer / healTime;
				
				hearts[i].hidden = false;
				hearts[i].value = healthRatio;
				
				heartsBackground[i].hidden = false;
			} else {
				hearts[i].hidden = true;
				
				heartsBackground[i].hidden = true;
			}
		}
	}
	
	public virtual void initGUI() {
		float sizeMultiplier = Options.getGUIScale();
		
		this.hearts = new UIProgressBar[maxHealth];
		heartsBackground = new UISprite[maxHealth];
		
		int y = 20;
		int x = 20;
		
		// Each heart and its empty background share a position, scaled by the GUI scale. The next
		// heart is placed by stepping y by the bar's width plus 3 scaled pixels.
		for ( int i = 0; i < maxHealth; i++ ) {
			UIProgressBar healthBar = UIProgressBar.create("heart_full.png", 0, 0);
			healthBar.value = 1;
			healthBar.resizeTextureOnChange = true;
			healthBar.setSize(healthBar.width * sizeMultiplier, healthBar.height * sizeMultiplier);
			healthBar.pixelsFromTopLeft(x, y);
			
			hearts[i] = healthBar;
			
			UISprite heartBackground = UI.firstToolkit.addSprite("heart_empty.png", 0, 0,(int)sizeMultiplier);
			heartBackground.pixelsFromTopLeft(x, y);
			heartBackground.setSize(heartBackground.width * sizeMultiplier, heartBackground.height * sizeMultiplier);
			
			heartsBackground[i] = heartBackground;
			
			y += (int) (healthBar.width + 3 * sizeMultiplier);
		}
	}
	
	public virtual float getHealth() {
		// Health as a fraction of the maximum, for example 2 of 3 gives about 0.667.
		return health * 1.0f / (maxHealth * 1.0f);
	}
	
	public virtual bool isMoving() {
		return state == Movement.moving && moving;
	}
	
	public virtual bool isDying() {
		return dying;
	}
	
	public virtual float getSize() {
		return size;
	}
	
	public virtual float getMaxJumpHeight() {
		// Both "fly" and "jump" allow 275. Without either mode the limit is 0.
		return (game.hasMode("fly")) ? 275 : (game.hasMode("jump")) ? 275 : 0;
	}
	
	public virtual float getDirection() {
		return moveDirection;
	}
	
	public virtual float getGroundZ() {
		// This is the z of the surface under the ball, since currentHeight undoes the jump offset
		// in loc.z.
		return loc.z + currentHeight;
	}
	
	public virtual void destroy() {
		GameObject.Destroy(shape);
		GameObject.Destroy(trace);

		for ( int i = 0; i < hearts.Length; i++ )
			hearts[i].destroy();
		
		for ( int i = 0; i < heartsBackground.Length; i++ )
			heartsBackground[i].destroy();
	}
}
