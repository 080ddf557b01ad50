/*
 * Drives one roller tied to a Cancer. init spawns its prefab at a random point within 70% of the
 * cancer's target radius, sizes it, and picks its motion from the active game modes. Each update
 * first stretches the x scale with the cancer's growth ratio, snaps it to full length once the
 * cancer is full grown, and only after that rolls and turns it; it falls through Faller when
 * nothing on layer 9 lies under it. hit plays a sound, starts the fall, throws particles and
 * strips the damaging components. isDamaging and isDead both read that same Faller.
 */
using System;
using UnityEngine;

[System.Serializable]
public class Roller : Drawable, DamageTaker{

    public Game game;
    public Cancer cancer;
    public bool dead = false;

    public Vector3 loc;
    public float direction;
    public float directionChangeSpeed;
    public float moveSpeed;
    public float length;
    public float size;

    public GameObject shape;

    /// <summary>
    /// Only records the cancer's location and the heading. The prefab and the random offsets wait
    /// for init, so shape stays null until init runs.
    /// </summary>
    public Roller (Game game, Cancer cancer, float parentAngle){
        this.game = game;
        this.cancer = cancer;

        this.loc = this.cancer.getLoc();
        this.direction = (parentAngle);
    }

    public void init(){
        Player player = game.getPlayer();

        shape = (GameObject) GameObject.Instantiate(game.globals.rollerPrefab);

        // Example: a target radius of 300 and a factor of 0.3 give 300 * 0.3 / 3 = 30 for the x
        // scale at full growth.
        length = (cancer.getTargetRadius() * Rand.getDouble(0.2f, 0.5f)) / 3;

        // Random polar offset from the cancer's location: any angle, at a distance up to 70% of
        // the target radius.
        float dir = (Rand.getDouble(0, (float) (2 * Math.PI)));
        float distance = (Rand.getDouble(0, cancer.getTargetRadius()*0.7f));
        loc.x = (loc.x + distance * Mathf.Cos(dir));
        loc.y = (loc.y + distance * Mathf.Sin(dir));

        // All three parts report hits to this roller, and hit later destroys these same Damager
        // and Collider components.
        shape.transform.Find("model").Find("leftSide").Find("cylinder").
            GetComponent<Damager>().init(this, game.getPlayer(), "you hit a Roller");
        shape.transform.Find("model").Find("rightSide").Find("cylinder").
            GetComponent<Damager>().init(this, game.getPlayer(), "you hit a Roller");
        shape.transform.Find("model").Find("face").
            GetComponent<Damager>().init(this, game.getPlayer(), "you hit a Roller");

        // The heading is in radians, and the z angle is that heading in degrees plus 90, e.g.
        // direction 0 gives 90.
        shape.transform.eulerAngles = (new Vector3(0, 0, direction * 180/(float) Math.PI + 90));
        Transform model = shape.transform.Find("model");
        model.transform.Rotate(-20, 0, 0);

        // Size sets both the y and z scale and, in update, the rolling radius; fatroller mode
        // replaces the default 12 with Rand.getInt(12, 20).
        size = 12;

        if (game.hasMode("fatroller"))
            size = Rand.getInt(12, 20);
        shape.transform.localScale = new Vector3(length, size, size);

        loc.z = loc.z - size/2;
        shape.transform.position = (loc);

        // Motion starts at zero and the mode checks run in order, so later ones override earlier
        // ones. movingroller rolls at 0.5 to 1 in either direction when Rand.getDouble() is below
        // 0.4, and some of those rollers also turn. longmovingroller scales any speed by 1.5, and
        // zero stays zero. spinningroller may then stop the roll and spin in place at 0.02 to
        // 0.035 radians per unit of dt.
        moveSpeed = 0;
        directionChangeSpeed = 0;
        if (game.hasMode("movingroller")){
            if (Rand.getDouble() < 0.4f){
                if (Rand.getDouble() < 0.6f)
                    directionChangeSpeed = Rand.getDouble(-0.004f, 0.004f);
                moveSpeed = Rand.getDouble(0.5f, 1);
                if (Rand.getInt(0, 1) == 0)
                    moveSpeed *= -1;
            }
        }
        if (game.hasMode("longmovingroller")){
            moveSpeed *= 1.5f;
        }
        if (game.hasMode("spinningroller")){
            if (Rand.getDouble() < 0.3f){
                moveSpeed = 0;
                directionChangeSpeed = Rand.getSign() * Rand.getDouble(0.02f, 0.035f);
            }
        }
    }

    public void update(float dt, bool tick){
        
        // None of this runs once the Faller is falling, so a roller that was hit or has dropped
        // stops growing, moving and checking the ground.
        if (!shape.GetComponent<Faller>().isFalling()){
            if (!cancer.isFullGrown()){
                float ratio = cancer.getGrowthRatio();
                
                Vector3 scale = shape.transform.localScale;
                scale.x = length * ratio;
                shape.transform.localScale = scale;
            }
            else{
                // The snap to full length takes one update. Movement starts only on a later
                // update, once the scale matches.
                if (!Mathf.Approximately(shape.transform.localScale.x, length)){
                    Vector3 scale = shape.transform.localScale;
                    scale.x = length;
                    shape.transform.localScale = scale;
                }
                else{
                    direction = (direction + directionChangeSpeed * dt);

                    shape.transform.eulerAngles = (new Vector3(0, 0, direction * 180 / (float) Math.PI + 90));

                    loc = loc + new Vector3((float) (moveSpeed*dt*Math.Cos(direction)), (float) (moveSpeed*dt*Math.Sin(direction)), 0);
                    shape.transform.position=(loc);

                    Transform model = shape.transform.Find("model");
                    // The roll angle is distance over size, because the 2π factors cancel. Speed
                    // 1, dt 1 and size 12 give 1/12 radian, about 4.8 degrees, about the model's x
                    // axis.
                    float angle = moveSpeed * dt / (2 * (float) Math.PI * size) * 2 * (float) Math.PI;
                    model.transform.Rotate(-angle * 180 / (float) Math.PI, 0, 0);
                }
            }

            if (cancer.isFullGrown()){
                // Casts from 5000 units below the roller along +z, against layer 9 only; with no
                // hit under its location the roller falls.
                Vector3 from = new Vector3(loc.x, loc.y, loc.z - 5000);
                Vector3 dir = new Vector3(0, 0, 1);
                int mask = 1 << 9;

                if (!Physics.Raycast(from, dir, Mathf.Infinity, mask))
                    shape.GetComponent<Faller>().fall();
            }
        }
    }

    public void updateToRythm(int frequency){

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

        SquareParticle[] particles = SquareParticle.spawn(game, loc, game.globals.rollerMaterial, Rand.getInt(40, 50));
        foreach (SquareParticle particle in particles){
            // Spreads the particles across the heading, up to 2.5 × length to either side, because
            // the offset points along direction + π/2.
            float variety = Rand.getDouble(-0.5f, 0.5f);
            particle.loc = (particle.loc + new Vector3(variety*length*5*Mathf.Cos(direction+(float) Math.PI/2), variety*length*5*Mathf.Sin(direction+(float) Math.PI/2), 0));
        }

        UnityEngine.Object.Destroy(shape.transform.Find("model").Find("leftSide").Find("cylinder").
            GetComponent<Damager>());
        UnityEngine.Object.Destroy(shape.transform.Find("model").Find("leftSide").Find("cylinder").GetComponent<Collider>());
        UnityEngine.Object.Destroy(shape.transform.Find("model").Find("rightSide").Find("cylinder").
            GetComponent<Damager>());
        UnityEngine.Object.Destroy(shape.transform.Find("model").Find("rightSide").Find("cylinder").GetComponent<Collider>());
        UnityEngine.Object.Destroy(shape.transform.Find("model").Find("face").
            GetComponent<Damager>());
        UnityEngine.Object.Destroy(shape.transform.Find("model").Find("face").GetComponent<Collider>());
    }

    public void destroy(){
        UnityEngine.Object.Destroy(shape);
    }
}
