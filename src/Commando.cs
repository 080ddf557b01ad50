/*
 * An enemy that appears beyond the visible area, on the +y side of the player, and runs at them.
 * It homes in every frame until it touches a player who is not jumping, dealing 0.5 damage and
 * dying, or is jumped over. After being jumped over it keeps its last heading at 1.5 times the
 * speed. destroy removes its object and leaves a burst of particles.
 */
using System;
using UnityEngine;

[Serializable]
public class Commando : Drawable {
    public Game game;
    public float size;
    public Vector3 loc;
    public float moveDirection;
    public float moveSpeed;
    public bool dead;
    public Color color;
    public bool pastPlayer;
    public GameObject shape;

    public Commando(Game game) {
        
        this.game = game;
        size = 13;
        color = new Color(1, 0.54f, 0);
        var globals = this.game.globals;
        var mainCamera = globals.mainCamera;
        // The view's corners at the camera's depth give its world width and height.
        var mincorner = mainCamera.camera.ViewportToWorldPoint(new Vector3(0, 0, -mainCamera.transform.localPosition.z));
        var maxcorner = mainCamera.camera.ViewportToWorldPoint(new Vector3(1, 1, -mainCamera.transform.localPosition.z));
        // The full width is never less than half the width, so this is the larger of the full
        // width and half the height, times 1.5, which places the spawn outside the view.
        var dist = (Mathf.Max(new float[] {
                Mathf.Abs(maxcorner.x - mincorner.x),
                (Mathf.Abs(maxcorner.x - mincorner.x) / 2),
                (Mathf.Abs(maxcorner.x - mincorner.x) / 2),
                (Mathf.Abs(maxcorner.y - mincorner.y) / 2)
        }) * 1.5f);
        var playerLoc = this.game.getPlayer().getLoc();
        // The spawn lies within 22.5 degrees of straight +y from the player, at ground height.
        var angle = Rand.getDouble(3 * Mathf.PI / 8, 5 * Mathf.PI / 8);
        loc = new Vector3(playerLoc.x + dist * Mathf.Cos(angle), playerLoc.y + dist * Mathf.Sin(angle), this.game.getPlayer().getGroundZ());
        var dir = playerLoc - loc;
        dist = dir.magnitude;
        moveDirection = Mathf.Atan2(dir.y, dir.x);
        
        if (this.game.hasMode("fastcommando")) {
            moveSpeed = 9;
        } else {
            moveSpeed = 7;
        }
        
        dead = false;
    }

    /// <summary>
    /// Must run after the constructor, because it places the new object at loc and faces it along
    /// moveDirection. The model gets a random roll of -135 to -45 degrees.
    /// </summary>
    public virtual void init() {
        shape = (GameObject) UnityEngine.Object.Instantiate(game.globals.commandoPrefab);
        shape.transform.position = loc;
        shape.transform.eulerAngles = new Vector3(0, 0, moveDirection * 180 / Mathf.PI);
        shape.transform.localScale = new Vector3(size * 2, size * 2, size * 2);
        var model = shape.transform.Find("model");
        model.localEulerAngles = new Vector3(0, 90, Rand.getDouble(-135, -45));
        var sp = (SoundPlayer) shape.GetComponent(typeof(SoundPlayer));
        sp.play(1);
    }

    public virtual void update(float dt, bool tick) {
        
        if (!pastPlayer) {
            var player = game.getPlayer();
            var diff = player.getLoc() - loc;
            moveDirection = Mathf.Atan2(diff.y, diff.x);
            
            // Full 3D contact damages the player and removes the commando, whether or not the
            // player is jumping.
            if (diff.magnitude < (player.size + size)) {//Colliding
                player.damage(0.5f, "a Commando got to you!");
                dead = true;
            } else {
                
                // 2D overlap without 3D contact: a jumping player is passed over, which stops
                // homing and speeds the commando up. Otherwise it hits as above and plays its
                // sound.
                if (Vector.Distance2D(player.getLoc(), loc) < (player.size + size)) {
                    
                    if (player.isJumping()) {
                        pastPlayer = true;
                        moveSpeed *= 1.5f;
                    } else {
                        player.damage(0.5f, "a Commando got to you!");
                        var sp = (SoundPlayer) shape.GetComponent(typeof(SoundPlayer));
                        sp.play();
                        dead = true;
                    }
                    
                }
                
            }
            
        }
        
        // Moves every frame along the last heading, including after passing the player.
        loc += new Vector3(moveSpeed * Mathf.Cos(moveDirection) * dt, moveSpeed * Mathf.Sin(moveDirection) * dt, 0);
        shape.transform.position = loc;
        shape.transform.eulerAngles = new Vector3(0, 0, moveDirection * 180 / Mathf.PI);
    }

    public virtual void updateToRythm(int frequency) {}

    public virtual Vector3 getLoc() {
        return loc;
    }

    public virtual bool isDead() {
        return dead;
    }

    public virtual void destroy() {
        UnityEngine.Object.Destroy(shape);
        var nparticles = Rand.getInt(30, 40);
        SquareParticle.spawn(game, loc, game.globals.commandoMaterial, nparticles);
    }

}
