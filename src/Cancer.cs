/*
 * Pools and drives the growing polygon pieces the player moves across. A fixed pool of 50 objects
 * is made once, handed out by createCancer and returned by destroy, so the number in play at once
 * is bounded. Each piece is configured by one of the setup overloads and then init, which spawns
 * companion objects, picks drift and shrink modes and shapes the object. update grows it toward
 * targetRadius, ages it, moves or shrinks it, and starts its death once the player steps off, it
 * ages out or the level changes. On a rhythm beat, a fully grown piece near the player splits and
 * places a child through growChild, which reuses a pooled object.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityScript.Lang;

[Serializable]
public class Cancer : MonoBehaviour, Drawable {
    /// <summary>
    /// Every pooled object ever made, whether free or in use; only generateCancers appends to it.
    /// </summary>
    public static UnityScript.Lang.Array allCancers = new UnityScript.Lang.Array();
    /// <summary>
    /// Inactive objects ready for reuse; createCancer takes from the front and destroy appends at
    /// the back.
    /// </summary>
    public static List<GameObject> freeCancers = new List<GameObject>();
    /// <summary>
    /// Pieces registered by init and dropped by removeFromActiveCancers once they split, or when
    /// they are destroyed without splitting.
    /// </summary>
    public static UnityScript.Lang.Array activeCancers = new UnityScript.Lang.Array();

    /// <summary>
    /// Each call allocates 50 more instances into both lists. They survive scene loads through
    /// DontDestroyOnLoad, start inactive and share one material.
    /// </summary>
    public static void generateCancers(GameObject cancerPrefab, Material cancerMaterial) {
        var i = 0;
        
        while (i < 50) {
            
            var o = (GameObject) Instantiate(cancerPrefab);
            DontDestroyOnLoad(o);
            o.renderer.sharedMaterial = cancerMaterial;
            o.active = false;
            freeCancers.Add(o);
            allCancers.Push(o);
            i++;
        }
        
    }

    /// <summary>
    /// Returns null when every pooled object is in use, so callers must check, as growChild does.
    /// The object is parked far back at z -10000 until setup and updateShape give it a real
    /// position.
    /// </summary>
    public static GameObject createCancer() {
        
        if (freeCancers.Count == 0) {
            
            return null;
        }
        
        var o = freeCancers[0];
        o.transform.position = new Vector3(0, 0, -10000);
        o.active = true;
        freeCancers.RemoveAt(0);
        
        return o;
    }

    public Game game;
    public Vector3 loc;
    public float radius;
    /// <summary>
    /// Radius the piece grows toward; update clamps radius to it and sets fullGrown when it is
    /// reached.
    /// </summary>
    public float targetRadius;
    public float parentAngle;
    /// <summary>
    /// Counts only while the piece is fully grown and not dying; update starts the death once it
    /// passes 400 divided by the speed multiplier.
    /// </summary>
    public float age = 0;
    public bool generatesEnemies = false;
    public bool initialCancer;
    public bool fullGrown;
    /// <summary>
    /// Set to 1 by init; the split loop in updateToRythm makes this many children.
    /// </summary>
    public int maxChildren;
    public float growSpeed;
    public float shakeSpeed;
    public float direction;
    public float shrinkSpeed;
    /// <summary>
    /// growChild raises this even when the pool is empty, so one split always uses up the quota.
    /// </summary>
    public int nChildren;
    public bool steppedOn;
    public bool dying;
    public Vector3 deathRotation;
    public bool dead;
    public int level;
    /// <summary>
    /// Game level at which init took the mesh; splitting waits until it equals the current level.
    /// </summary>
    public int meshLevel;
    public GameObject levelText;
    /// <summary>
    /// Generation count: 0 for initial pieces, and the parent's value plus one for each child.
    /// </summary>
    public int splitAge = 0;
    public float spawnSomethingChance = 1.0f;

    /// <summary>
    /// Configures the very first piece (radius 200, angle pi/2 along +y) or a later initial piece
    /// (radius 300, keeping the given angle). Both start at full size because radius equals
    /// targetRadius. Must run before init, which reads loc, targetRadius and initialCancer.
    /// </summary>
    public virtual void setup(Game game, Vector3 loc, float parentAngle, bool veryFirstCancer) {
        this.game = game;
        this.loc = loc;
        this.radius = 200;
        this.targetRadius = this.radius;
        this.parentAngle = parentAngle;
        
        if (!veryFirstCancer) {
            this.radius = 300;
            this.targetRadius = 300;
        } else {
            this.parentAngle = Mathf.PI / 2;
        }
        
        this.initialCancer = true;
        this.level = game.getLevel();
        this.splitAge = 0;
    }

    /// <summary>
    /// Configures a child. It starts at initialRadius (0.01 from growChild) and grows to the radius
    /// argument, so that argument is the final size, not the starting one.
    /// </summary>
    public virtual void setup(Game game, Vector3 loc, float radius, float initialRadius, float parentAngle, int splitAge) {
        this.game = game;
        this.loc = loc;
        this.radius = initialRadius;
        this.targetRadius = radius;
        this.parentAngle = parentAngle;
        this.initialCancer = false;
        this.level = game.getLevel();
        this.splitAge = splitAge;
    }

    /// <summary>
    /// Resets pooled state so a reused object starts clean, registers it as active and rolls its
    /// random traits. Spawn count example: a non-initial piece 1000 units from the player with
    /// targetRadius 300 is beyond 450, so with r = 0.75 it may spawn up to 2 extras.
    /// </summary>
    public virtual void init() {
        activeCancers.Add(this);
        // Turned back on because die disables the collider before the object returns to the pool.
        gameObject.collider.enabled = true;
        age = 0;
        steppedOn = false;
        dying = false;
        dead = false;
        fullGrown = false;
        nChildren = 0;
        growSpeed = Rand.getDouble(7, 10);
        deathRotation = new Vector3(Rand.getDouble(-1, 1), Rand.getDouble(-1, 1), Rand.getDouble(-1, 1));
        
        int i;
        double r;
        maxChildren = 1;
        var distance = Vector3.Distance(loc, game.getPlayer().getLoc());
        int nSpawnSomething;
        r = Rand.getDouble();
        
        // Nothing is spawned near the player (within 1.5 times the target radius), on initial
        // pieces or in boss mode.
        if ((distance < (targetRadius * 1.5)) || initialCancer || game.hasMode("boss")) {
            nSpawnSomething = 0;
        } else {
            
            if (r <= 0.6f) {
                nSpawnSomething = 1;
            } else if (r <= 0.9f) {
                nSpawnSomething = 2;
            } else {
                nSpawnSomething = 3;
            }
            
        }
        
        String[] toSpawn = {
                "shield",
                "roller",
                "tunnel",
                "pillar",
                "debris",
                "moredebris"
        };
        // Starting at a random type and wrapping with the modulo tries each type once, in rotated
        // order, so no type is always first in line for the limited count.
        int offset = Rand.getInt(0, toSpawn.Length - 1);
        
        for (i = 0; i < toSpawn.Length; i++) {
            var index = (offset + i) % toSpawn.Length;
            String spawnType = toSpawn[index];
            
            // game.roll decides each type on its own. Once the count reaches zero, the remaining
            // types are skipped, so nSpawnSomething is an upper bound.
            if ((nSpawnSomething > 0) && game.roll(spawnType)) {
                spawn(spawnType);
                nSpawnSomething--;
            }
            
        }
        
        if (game.hasMode("apocalypse")) {
            
            for (int v = Rand.getInt(1, 1); ((--v) >= 0); ) {
                var debris = new Debris(game, this);
                game.world.addDrawable(debris);
            }
            
        }
        
        shakeSpeed = 0;
        direction = Rand.getDouble(0, (2 * Mathf.PI));
        // The heading is spread plus or minus pi/4 around a multiple of pi picked by
        // Rand.getInt(0, 1): 0 gives a heading near +x, and 1 gives one near -x.
        direction = Rand.getDouble(-Mathf.PI / 4, Mathf.PI / 4) + Rand.getInt(0, 1) * Mathf.PI;
        
        // movingcancer is checked first, so with both modes on only the 1.5 drift can be chosen.
        // When game.modeFirstTime reports true the effect is forced; otherwise a 10% roll decides.
        if (game.hasMode("movingcancer")) {
            
            if ((Rand.getDouble() < 0.1f) || game.modeFirstTime("movingcancer")) {
                shakeSpeed = 1.5f;
            }
            
        } else if (game.hasMode("shakingcancer")) {
            
            if ((Rand.getDouble() < 0.1f) || game.modeFirstTime("shakingcancer")) {
                shakeSpeed = 0.5f;
            }
            
        }
        
        shrinkSpeed = 0;
        
        if (game.hasMode("longshrinkingcancer")) {
            
            if ((Rand.getDouble() < 0.1f) || game.modeFirstTime("longshrinkingcancer")) {
                shrinkSpeed = 1;
            }
            
        }
        
        // Checked after longshrinkingcancer, so when both modes pick this piece the slower rate of
        // 0.5 wins.
        if (game.hasMode("shrinkingcancer")) {
            
            if ((Rand.getDouble() < 0.1f) || game.modeFirstTime("shrinkingcancer")) {
                shrinkSpeed = 0.5f;
            }
            
        }
        
        ((MeshFilter) GetComponent(typeof(MeshFilter))).mesh = game.getCancerMesh();
        // Recorded so that updateToRythm holds back splitting until the mesh level matches the
        // game level.
        meshLevel = game.getLevel();
        // Layer 9 while alive; die moves the object to layer 0.
        gameObject.layer = 9;
        
        // From level 3 on, initial pieces turn 90 degrees and children turn to their growth angle;
        // for example, parentAngle pi/4 gives 45 degrees. Lower levels stay unrotated.
        if (initialCancer && (level >= 3)) {
            gameObject.transform.eulerAngles = new Vector3(0, 0, 90);
        } else {
            
            if (!initialCancer && (level >= 3)) {
                gameObject.transform.eulerAngles = new Vector3(0, 0, 180 / Mathf.PI * parentAngle);
            } else {
                gameObject.transform.eulerAngles = new Vector3(0, 0, 0);
            }
            
        }
        
        var lvl = game.getLevel();
        
        // Only initial pieces past level 1 get a level label. It is placed 225 lower in z and 150
        // higher in y than the piece, tilted 25 degrees about x and tinted 10% toward white.
        if (initialCancer && (lvl > 1)) {
            levelText = FlyingText.GetObject("Level\n" + lvl);
            levelText.AddComponent(typeof(Faller));
            levelText.transform.position = loc;
            levelText.renderer.material.color = Color.Lerp(levelText.renderer.material.color, new Color(1, 1, 1), 0.1f);
            
            if (lvl == 2) {
                levelText.transform.localScale = new Vector3(50, 50, 1);
            } else if (lvl == 3) {
                levelText.transform.localScale = new Vector3(60, 60, 1);
            } else if (lvl >= 4) {
                levelText.transform.localScale = new Vector3(45, 45, 1);
            }
            
            levelText.transform.eulerAngles = new Vector3(-25, 0, 0);
            var z = levelText.transform.position.z - 225;
            var textPos = levelText.transform.position;
            textPos.z = z;
            levelText.transform.position = textPos;
            z = levelText.transform.position.y + 150;
            textPos = levelText.transform.position;
            textPos.y = z;
            levelText.transform.position = textPos;
        }
        
        // Applies loc and the starting radius to the transform right away.
        updateShape();
    }

    /// <summary>
    /// Creates the companion objects for one type name and hands them to the world; an unknown name
    /// creates nothing. Shield example: outside mobs mode, r = 0.8 gives 2 enemies. In rabiesmobs
    /// the count is the integer part of a value from 2 to 3, replacing the earlier roll.
    /// </summary>
    public virtual void spawn(String spawn) {
        double r;
        int amount;
        
        if (spawn == "shield") {
            amount = 0;
            
            if (game.hasMode("mobs")) {
                r = Rand.getDouble();
                
                if (r < 0.5f) {
                    amount = 1;
                } else if (r < 0.8f) {
                    amount = 2;
                } else {
                    amount = 3;
                }
                
            } else {
                r = Rand.getDouble();
                
                if (r < 0.7f) {
                    amount = 1;
                } else {
                    amount = 2;
                }
                
            }
            
            if (game.hasMode("rabiesmobs")) {
                amount = (int) Rand.getDouble(2, 3);
            }
            
            for (int i = 0; (i < amount); i++) {
                var angle = Rand.getDouble(0, (2 * Mathf.PI));
                // Enemies land within 60% of the target radius, at a random angle around loc,
                // keeping the piece's z.
                var radius = Rand.getDouble(0, getTargetRadius() * 0.6f);
                
                var spawnLoc = new Vector3((loc.x + (radius * Mathf.Cos(angle))), (loc.y + (radius * Mathf.Sin(angle))), loc.z);
                
                var e = new Enemy(game, spawnLoc, this);
                game.world.addDrawable(e);
            }
            
        }
        
        if (spawn == "roller") {
            var roller = new Roller(game, this, parentAngle);
            game.world.addDrawable(roller);
        }
        
        if (spawn == "tunnel") {
            
            // In smalltunnel mode, one in five tunnel spawns becomes a group of small tunnels;
            // otherwise a single normal tunnel is made.
            if (game.hasMode("smalltunnel") && (Rand.getDouble() < 0.2f)) {
                amount = Rand.getInt(2, 4);
                
                for (int i = 0; (i < amount); i++) {
                    var tunnel = new Tunnel(game, this, true);
                    game.world.addDrawable(tunnel);
                }
                
            } else {
                var tunnel = new Tunnel(game, this, false);
                game.world.addDrawable(tunnel);
            }
            
        }
        
        if (spawn == "pillar") {
            // Same 60/30/10 split as the spawn count in init, giving 1, 2 or 3 pillars.
            r = Rand.getDouble();
            
            if (r <= 0.6) {
                amount = 1;
            } else if (r <= 0.9) {
                amount = 2;
            } else {
                amount = 3;
            }
            
            for (int i = 0; (i < amount); i++) {
                var pillar = new Pillar(game, this);
                game.world.addDrawable(pillar);
            }
            
        }
        
        if (spawn == "debris") {
            var debris = new Debris(game, this);
            game.world.addDrawable(debris);
        }
        
        if (spawn == "moredebris") {
            var debris = new Debris(game, this);
            game.world.addDrawable(debris);
        }
        
    }

    /// <summary>
    /// The mesh rim sits at radius 0.5, so scaling by twice radius makes the world size match
    /// radius. The Approximately check skips rewriting the scale when the diameter is unchanged.
    /// </summary>
    public virtual void updateShape() {
        gameObject.transform.position = loc;
        
        if (!Mathf.Approximately(gameObject.transform.localScale.x, radius * 2)) {
            gameObject.transform.localScale = new Vector3(radius * 2, radius * 2, radius * 2 + 0.001f);
        }
        
    }

    /// <summary>
    /// Per-frame step, skipped entirely in start mode. The three death causes are checked on each
    /// call; die ignores repeats, so several causes in one frame are harmless.
    /// </summary>
    public virtual void update(float dt, bool tick) {
        var change = false;
        
        if (game.isStartMode()) {
            return;
        }
        
        // The touch test ignores z and allows a 5 unit margin. Any touch sets steppedOn, after
        // which leaving the piece starts its death.
        var touchingPlayer = Vector.Distance2D(loc, game.getPlayer().getLoc()) < radius + 5;
        
        if (touchingPlayer) {
            steppedOn = true;
        }
        
        // Example: with a speed multiplier of 2, the piece dies after 200 units of age.
        if (age > (400 / game.getSpeedMultiplier())) {
            die();
        }
        
        if (level != game.getLevel()) {
            die();
        }
        
        if ((steppedOn && !dying) && !touchingPlayer) {
            die();
        }
        
        // A dying piece moves along +z at 10 per unit of dt and tumbles by deathRotation on each
        // call. It is marked dead once it is more than 2200 beyond the player's z.
        if (dying) {
            loc.z += (10 * dt);
            change = true;
            gameObject.transform.Rotate(deathRotation);
            
            if ((loc.z - game.getPlayer().getLoc().z) > 2200){
                dead = true;
            }
            
        }
        
        // This local shadows the field, so the boosts do not build up across frames.
        float growSpeed;
        
        if (!isFullGrown()) {
            growSpeed = this.growSpeed;
            
            // At level 4, dividing by 0.8 is a 25% increase. For example, a field value of 8 with
            // speedboost grows at 8 / 0.8 * 1.25 = 12.5 per dt, before the game speed multiplier.
            if (this.level == 4) {
                growSpeed = growSpeed / 0.8f;
            }
            
            if (this.game.hasMode("megaspeedboost")) {
                growSpeed *= 1.35f;
            } else if (this.game.hasMode("speedboost")) {
                growSpeed *= 1.25f;
            }
            
            radius += (growSpeed * dt * game.getSpeedMultiplier());
            change = true;
            
            // Reaching or passing the target clamps radius exactly and marks the piece grown. Only
            // then can age start counting and splitting happen.
            if (!(radius < targetRadius)) {
                gameObject.collider.enabled = true;
                radius = targetRadius;
                fullGrown = true;
            }
            
        } else if (!this.dying) {
            age += dt;
            
            // The drift heading wanders by up to 0.1 radians per unit of dt. Drift stops once age
            // passes 100, or 200 in longmovingcancer mode.
            if (shakeSpeed > 0) {
                direction += Rand.getDouble(-0.1f, 0.1f) * dt;
                change = true;
                loc += (new Vector3(shakeSpeed * Mathf.Cos(direction) * dt, shakeSpeed * Mathf.Sin(direction) * dt, 0));
                
                if (game.hasMode("longmovingcancer")) {
                    
                    if (age > 200) {
                        shakeSpeed = 0;
                    }
                    
                } else if (age > 100) {
                    shakeSpeed = 0;
                }
                
            }
            
            // Shrinking stops once radius falls under 100, so getGrowthRatio can drop below 1.
            if (shrinkSpeed > 0) {
                radius -= (shrinkSpeed * dt);
                change = true;
                
                if (radius < 100) {
                    shrinkSpeed = 0;
                }
                
            }
            
        }
        
        float z;
        
        // While the label is behind the player in z, it moves 6 further back on each call.
        if (levelText != null) {
            
            if (levelText.transform.position.z < game.getPlayer().getLoc().z) {
                z = (levelText.transform.position.z - 6);
                var textPos = levelText.transform.position;
                textPos.z = z;
                levelText.transform.position = textPos;
            }
            
        }
        
        if (change) {
            updateShape();
        }
        
    }

    /// <summary>
    /// Splits only on frequency 0 beats, and only when the piece is fully grown, has not reached
    /// its child quota, is within 400 of the player and uses the current level's mesh. The piece
    /// leaves activeCancers before its children are made.
    /// </summary>
    public virtual void updateToRythm(int frequency) {
        
        if (frequency != 0) {
            return;
        }
        
        if (isFullGrown() && nChildren < maxChildren && Vector3.Distance(loc, game.getPlayer().getLoc())<400 && meshLevel == game.getLevel()){
            removeFromActiveCancers();
            
            for (int i = 0; (i < maxChildren); i++) {
                var angle = Mathf.PI / 2;
                
                // Initial pieces send their child straight along pi/2; other pieces pick a random
                // angle near their own growth angle.
                if (!initialCancer) {
                    var angleTol = Mathf.PI / 20;
                    
                    if (this.game.hasMode("cancerangle2")) {
                        angleTol = Mathf.PI / 8;
                    } else if (this.game.hasMode("cancerangle")) {
                        angleTol = Mathf.PI / 14;
                    }
                    
                    // With maxChildren at 1, angleDiff is 0 and mid equals parentAngle; larger
                    // counts would space the children angleDiff apart.
                    var angleDiff = (((this.maxChildren - 1) * Mathf.PI) / 4);
                    var mid = this.parentAngle - angleDiff * this.maxChildren / 2 + angleDiff * i;
                    var minAngle = mid - angleTol;
                    var maxAngle = mid + angleTol;
                    // The clamp keeps child angles between pi/4 and 3 pi/4 (pi/3 to 2 pi/3 on
                    // level 1), all on the +y side. Example: parentAngle pi/2 with tolerance pi/20
                    // gives 0.45 pi to 0.55 pi, which the clamp leaves untouched.
                    var minAngleAllowed = Mathf.PI / 4;
                    
                    if (this.game.getLevel() == 1) {
                        minAngleAllowed = Mathf.PI / 3;
                    }
                    
                    if (minAngle < minAngleAllowed) {
                        minAngle = minAngleAllowed;
                    }
                    
                    if (maxAngle > Mathf.PI - minAngleAllowed) {
                        maxAngle = Mathf.PI - minAngleAllowed;
                    }
                    
                    angle = Rand.getDouble(minAngle, maxAngle);
                }
                
                growChild(angle);
            }
            
        }
    }

    /// <summary>
    /// Places one child relative to this piece. distance becomes the child's final radius. It is
    /// the player's move speed times the rhythm time times Data.FPS, then scaled by a random 0.8 to
    /// 1.2, and by 1.3 when the player is closer than 350.
    /// </summary>
    public virtual void growChild(float angle) {
        game.cancerMesh.updateColor();
        var playerSpeed = game.getPlayer().getMoveSpeed();
        var timeToPass = game.getRythmTime();
        var distance = playerSpeed * timeToPass * Data.FPS;
        distance *= Rand.getDouble(0.8f, 1.2f);
        
        if (!(Vector3.Distance(loc, game.getPlayer().getLoc()) >= 350)) {
            distance *= 1.3f;
        }
        
        // speed is the center-to-center offset. Level 4 example: targetRadius 300 and distance 100
        // give an offset of 400 * 0.7 = 280 and a child radius of 100 / 0.7, about 143. Without a
        // fly or jump roll, the offset then halves to 140.
        var speed = (getTargetRadius() + distance);
        var speedMultiplier = 1.0f;
        
        if (this.level == 4) {
            speedMultiplier = 0.7f;
        } else if (this.level >= 5) {
            speedMultiplier = 0.8f;
        }
        
        speed *= speedMultiplier;
        distance /= speedMultiplier;
        
        // In fly or jump mode, one in five splits adds an extra 20 to 140 (fly), 20 to 90 (jump
        // from level 2) or 20 to 40, instead of halving the offset.
        if ((this.game.hasMode("fly") || this.game.hasMode("jump")) && (Rand.getDouble() < 0.2f)) {
            
            if (this.game.hasMode("fly")) {
                speed += Rand.getDouble(20, 140);
            } else if (this.game.getLevel() >= 2) {
                speed += Rand.getDouble(20, 90);
            } else {
                speed += Rand.getDouble(20, 40);
            }
            
        } else {
            speed *= 0.5f;
        }
        
        var childLoc = new Vector3((loc.x + (speed * Mathf.Cos(angle))), (loc.y + (speed * Mathf.Sin(angle))), game.getZOffset());
        // Counted before the pool check, so an empty pool still completes this piece's split.
        nChildren++;
        var childObj = createCancer();
        
        if (childObj != null) {
            var childCancer = (Cancer) childObj.GetComponent(typeof(Cancer));
            // The child starts at radius 0.01, and update grows it to distance.
            childCancer.setup(game, childLoc, distance, 0.01f, angle, splitAge + 1);
            game.addCancer(childCancer);
            game.world.addDrawable(childCancer);
        }
        
    }

    /// <summary>
    /// Acts only in brokenfloors mode and never on initial pieces. With probability 0.1 (0.2 with
    /// morebrokenfloors), it pulls one vertex toward the center, to 5 to 30% of its distance.
    /// </summary>
    public virtual void disintegrateMesh() {
        
        if (!game.hasMode("brokenfloors")) {
            return;
        }
        
        if (initialCancer) {
            return;
        }
        
        var prob = 0.1f;
        
        if (game.hasMode("morebrokenfloors")) {
            prob = 0.2f;
        }
        
        if (Rand.getDouble() < prob) {
            
            var mesh = ((MeshFilter) GetComponent(typeof(MeshFilter))).mesh;
            var verts = mesh.vertices;
            
            // The pick starts at 1 so that index 0, the fan's center vertex, is never moved.
            // Meshes with four or fewer vertices are left whole.
            if (verts.Length > 4) {
                var vertex = Rand.getInt(1, mesh.vertices.Length - 1);
                verts[vertex] *= Rand.getDouble(0.05f, 0.3f);
                mesh.vertices = verts;
                mesh.RecalculateNormals();
            }
            
        }
        
    }

    /// <summary>
    /// Starts the exit animation only once; later calls return early. Leaving layer 9 and disabling
    /// the collider stop further hits, and the level label starts falling.
    /// </summary>
    public virtual void die() {
        
        if (dying) {
            return;
        }
        
        dying = true;
        gameObject.layer = 0;
        gameObject.collider.enabled=false;
        
        if (levelText != null) {
            ((Faller) levelText.GetComponent(typeof(Faller))).fall();
        }
        
    }

    public virtual void removeFromActiveCancers() {
        
        // Removes only the first match.
        for (int i = 0; (i < activeCancers.length); i++) {
            var cancer = (Cancer) activeCancers[i];
            
            if (cancer == this) {
                activeCancers.RemoveAt(i);
                break;
            }
            
        }
        
    }

    /// <summary>
    /// Maps the point into the mesh's unit space. Dividing by the diameter matches the 0.5 mesh
    /// radius, and subtracting the z rotation undoes the transform's turn before the mesh test.
    /// Example: an unrotated piece of radius 150 and a point 150 to the right of center give rel
    /// (0.5, 0), on the rim.
    /// </summary>
    public virtual bool isCollision(Vector3 loc) {
        
        if (dying) {
            return false;
        }
        
        var rel = new Vector3(((loc.x - this.loc.x) / (radius * 2)), ((loc.y - this.loc.y) / (radius * 2)), 0);
        var angle = Mathf.Atan2(rel.y, rel.x);
        angle -= transform.eulerAngles.z / 180 * Mathf.PI;
        var magnitude = rel.magnitude;
        rel = new Vector3((magnitude * Mathf.Cos(angle)), (magnitude * Mathf.Sin(angle)), 0);
        return MeshCollisionHandler.isCollision(((MeshFilter) GetComponent(typeof(MeshFilter))).mesh, rel);
    }

    /// <summary>
    /// True once the piece has split.
    /// </summary>
    public virtual bool isDone() {
        return nChildren >= maxChildren;
    }

    /// <summary>
    /// Equals 0.01 / targetRadius when a child starts and 1 when it is grown; shrinking can take it
    /// lower.
    /// </summary>
    public virtual float getGrowthRatio() {
        return (radius / targetRadius);
    }

    public virtual bool isFullGrown() {
        return fullGrown;
    }

    public virtual Vector3 getLoc() {
        return loc;
    }

    public virtual bool isDying() {
        return dying;
    }

    public virtual bool isDead() {
        return dead;
    }

    /// <summary>
    /// Pieces that already split left activeCancers in updateToRythm, so only unsplit ones are
    /// removed here. The object then goes back to the pool for createCancer to reuse.
    /// </summary>
    public virtual void destroy() {
        
        if ((nChildren < maxChildren) || (maxChildren == 0)) {
            removeFromActiveCancers();
        }
        
        gameObject.active = false;
        freeCancers.Add(gameObject);
        
        if (levelText != null) {
            Destroy(levelText);
        }
        
    }

    public virtual float getRadius() {
        return radius;
    }

    public virtual float getTargetRadius() {
        return targetRadius;
    }

    public virtual float getParentAngle() {
        return parentAngle;
    }

}
