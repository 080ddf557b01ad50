/*
 * Runs one play session. init builds the spawn manager, mode generator, cancer mesh, world and
 * player, and derives a view distance from the camera. update(dt), which takes dt from its caller,
 * advances modes, the timer display, spawning and commandos, the world and the player, then
 * recolours the background and applies flash and shake. launchMode and nextLevel react to new
 * modes and levels with UI text, sounds, bosses or a new cancer, and a safe zone that pauses modes
 * and spawning. The GUI is built on the first update and torn down by setGameOver, so init must
 * come before update.
 */
using System;
using UnityEngine;

[System.Serializable]
public class Game : MonoBehaviour, DrawableInterface {
	
	public SpawnManager spawnManager;
	public GameModeGenerator gameModes;
	public Player player;
	public World world;
	public Globals globals;
	[System.NonSerialized]
	public static float[] musicStartingPositions = new float[] {
		11.5f,
		51f,
		131f,
		197f,
		263f,
	};
	/// <summary>
	/// Each entry is cast to Color in update and averaged into the background tint; an empty array
	/// leaves the target colour black.
	/// </summary>
	public UnityScript.Lang.Array lastCancerColors = new UnityScript.Lang.Array();
	
	/* GAME VARIABLES */
	public bool demoOver;
	public bool gameOver;
	public float gameOverTime;
	public String gameOverReason;
	public int tick;
	
	/* BACKGROUND VARIABLES */
	public Color foregroundColor, backgroundColor;
	
	/* GAME MODE VARIABLES */
	public GameMode lastMode;
	public float modeDisplayTime = 2;
	public float lastModeTimer;
	
	/* MISC VARIABLES */
	public float shakeTimer;
	public Vector3 shakeOffset = new Vector3(0f,0f,0f);
	public float flashTimer;
	public Color flashColor;
	public float flashTime = 1f;
	public float flashMultiplier;
	public float newLevelTime;
	public CancerMesh cancerMesh;
	/// <summary>
	/// Each element is cast to CancerListener and told about every cancer passed to addCancer.
	/// </summary>
	public UnityScript.Lang.Array cancerListeners = new UnityScript.Lang.Array();
	
	
	/* SETTINGS VARIABLES */
	public float zOffset = 0;
	public float viewDistance;
	/// <summary>
	/// Set to 120 by nextLevel and lowered by the frame-scaled dt in update; while positive,
	/// isSafeZone is true outside extreme mode.
	/// </summary>
	public float safeZoneTimer;
	public bool mobile;
	public bool startMode = true;
	public Difficulty difficulty;
	/// <summary>
	/// Reset on each level-up and feeds the per-level "nodamage" achievement; totalDamageTaken is
	/// never reset here and feeds "flawless".
	/// </summary>
	public int damageTaken;
	public int totalDamageTaken;
	public bool firstUpdate = true;
	
	public virtual void init(Globals globals, Color color) {
		this.globals = globals;
		
		spawnManager = new SpawnManager();
		gameModes = new GameModeGenerator(this);
		gameModes.init();
		cancerMesh = new CancerMesh(this, color);
		
		world = new World(this);
		world.init(color);
		
		player = new Player(this, new Vector3(0f,0f,0f));
		
		gameOver = false;
		
		globals.background.renderer.sharedMaterial.color = new Color(0f,0f,0f);
		
		difficulty = AchievementManager.fromDifficultyName(PlayerPrefs.GetString("options-difficulty", "normal"));
		
		// CALCULATE VIEW DISTANCE
		var zDistance = -globals.mainCamera.transform.localPosition.z;
		var topLeftCorner = globals.mainCamera.camera.ViewportToScreenPoint(new Vector3(0f,0f,zDistance));
		var bottomRightCorner = globals.mainCamera.camera.ViewportToScreenPoint(new Vector3(1f,1f,zDistance));
		var distances = new float[] {Mathf.Abs(topLeftCorner.x),Mathf.Abs(topLeftCorner.y),Mathf.Abs(bottomRightCorner.x),Mathf.Abs(bottomRightCorner.y)};
		viewDistance = Mathf.Max(distances);
		viewDistance *= Mathf.Sqrt(2);
		
	}
	
	public virtual void update(float dt) {
		// The labels that updateTimer and removeModeText write to only exist after initGUI runs
		// here.
		if (firstUpdate) {
			firstUpdate = false;
			globals.backgroundParticles.active = !Options.isLowRes();
			initGUI();
			player.init();
		}
		// Captured before the modes advance, so the checks below can detect when survive time
		// crosses a boundary during this frame.
		var oldSurviveTime = getSurviveTime();
		
		if (!player.isDying() && !startMode) gameModes.update(dt, true); // update game modes
		
		// Refreshes the digits at most once per frame, when a 0.05 s boundary is crossed; 0.049 to
		// 0.051 gives floors 0 and 1, so it runs.
		if (Mathf.Floor(getSurviveTime() / 0.05f) > Mathf.Floor(oldSurviveTime / 0.05f)) updateTimer();
		
		// Checked once per 4 s of survive time, and only switches from normal to low resolution.
		if (Mathf.Floor(oldSurviveTime / 4f) < Mathf.Floor(getSurviveTime() / 4f) && !Options.isLowRes() && globals.FPS.getTotalAverageFPS() < 25f) Options.setLowRes(true); // set low res if FPS is too low
		
		if (lastModeTimer > 0) {
			lastModeTimer -= dt;
			if (lastModeTimer <= 0) removeModeText();
		}
			
		if (getSurviveTime() > 40) {
			if (Data.press) setGameOver("Press preview is over!");
			if (Data.demo) demoOver = true; // end demo
		}
		
		var spawnWait = 0.033333335f; // spawn every tick
		// 1/30 s steps: a frame that crosses one or more step boundaries calls the spawn manager
		// once, except in a safe zone or during a boss.
		if (Mathf.Floor(getSurviveTime() / spawnWait) > Mathf.Floor(oldSurviveTime / spawnWait) && !isSafeZone() && !hasMode("boss")) spawnManager.update(dt, getLevel());
		
		if (!hasMode("boss")) { // commandos
			if (roll("commando")) {
				var count = 1;
				// A squad roll turns a single commando into a group 30% of the time; the loop
				// below runs exactly count times.
				if (hasMode("commandosquad") && Rand.getDouble() < 0.3f) count = Rand.getInt(4,8);
				while (--count >= 0) {
					var commando = new Commando(this);
					world.addDrawable(commando);
				}
			}
		}
		
		// Multiplies dt by Data.FPS, turning seconds into frame units; everything below, including
		// the shake and safe-zone timers, counts in those units, while the mode text timer above
		// used seconds.
		dt /= 1f / Data.FPS;
		
		tick++;
		
		world.update(dt, true);
		player.update(dt, true);
		
		SquareParticle.draw(tick);
		
		// The first player movement ends start mode, starts the music at the difficulty speed,
		// clears the intro text and schedules beat updates every half rhythm period.
		if (startMode && player.isMoving()) {
			startMode = false;
			if (Options.hasMusic()) {
				// play AUDIO
				globals.soundtrackSource.clip = globals.soundtrack[0];
				globals.soundtrackSource.pitch = getSpeedMultiplier();
				globals.soundtrackSource.volume = 0.6f;
				globals.soundtrackSource.time = getMusicStartPosition();
				globals.soundtrackSource.Play();
			}
			
			removeModeText();
			
			InvokeRepeating("updateToRythm", 0, getRythmTime()/2);
		}
		
		var bgColor = new Color(0,0,0);
		for (var i = 0; i < lastCancerColors.length; i++) {
			Color cancerColor = (Color)lastCancerColors[i];
			bgColor.r += cancerColor.r;
			bgColor.g += cancerColor.g;
			bgColor.b += cancerColor.b;
		}
		// Colours are summed and divided by twice their count, so red and blue cancers give
		// (0.25,0,0.25); from level 3 a beat-synced multiplier pulses this up to 1.4x, 2x or 4x.
		if (lastCancerColors.length > 0) {
			var pDist = Mathf.PingPong(getSurviveTime(),(60f/Data.BPM)*getSpeedMultiplier()/2) / ((60f/Data.BPM)*getSpeedMultiplier()/2);
			var mult = 1f;
			if (getLevel() == 3) mult = Mathf.Lerp(1f,1.4f,pDist);
			else if (getLevel() == 4) mult = Mathf.Lerp(1f,2f,pDist);
			else if (getLevel() >= 5) mult = Mathf.Lerp(1f,4f,pDist);
			
			bgColor.r *= mult / (lastCancerColors.length*2);
			bgColor.g *= mult / (lastCancerColors.length*2);
			bgColor.b *= mult / (lastCancerColors.length*2);
		}
		bgColor.a = 1f;
		// Moves 10% per level toward the target each frame: level 0 never changes, level 10 or
		// more jumps straight to it.
		backgroundColor = Color.Lerp(backgroundColor,bgColor,0.1f*getLevel());
		foregroundColor = new Color(bgColor.r*3,bgColor.g*3,bgColor.b*3);
		
		var c = backgroundColor;
		// Uses unscaled seconds, unlike the shake. The fractional part of flashTimer×multiplier
		// makes the flash repeat multiplier times; timer 0.5 with multiplier 3 gives 1.5, fraction
		// 0.5, half-way to flashColor.
		flashTimer -= Time.deltaTime;
		if (flashTimer > 0) {
			var mult = flashMultiplier;
			var ft = flashTimer * mult;
			var fp = ft - Mathf.Floor(ft);
			c = Color.Lerp(backgroundColor,flashColor,fp/flashTime);
		}
		globals.background.renderer.sharedMaterial.color = c;
		
		
		if (shakeTimer > 0) {
			shakeTimer -= dt;
			// A fresh random offset of up to ±7 per axis is added to the camera target on each
			// frame while the shake lasts.
			shakeOffset = new Vector3(Rand.getDouble(-7f,7f),Rand.getDouble(-7f,7f),0f);
			globals.cameraTarget.position += shakeOffset;
		}
		
		safeZoneTimer -= dt;
	}
	
	public virtual void updateToRythm() {
		world.updateToRythm();
	}

	/// <summary>
	/// Equals Data.FPS / (BPM × speed); for example BPM 120, FPS 60 and speed 1 give 0.5, so beat
	/// updates every 0.25 s.
	/// </summary>
	public virtual float getRythmTime() {
		return 1f/(Data.BPM*getSpeedMultiplier()/Data.FPS);
	}
	
	public virtual float getMusicStartPosition() {
		return musicStartingPositions[Rand.getInt(0,musicStartingPositions.Length-1)];
	}

	public virtual bool hasMode(String name) {
		// Every mode counts as inactive during a safe zone; modeFirstTime has no such gate.
		return !isSafeZone() && gameModes.hasMode(name);
	}

	public virtual bool modeFirstTime(String name) {
		return gameModes.modeFirstTime(name);
	}
	
	public virtual int getLevel() {
		return gameModes.getLevel();
	}
	
	public virtual Player getPlayer() {
		return player;
	}
	
	/// <summary>
	/// Stores the survive time and reason in Data, destroys every drawable, the player and the GUI,
	/// and clears sounds. destroyGUI relies on initGUI having run on the first update.
	/// </summary>
	public virtual void setGameOver(String reason) {
		globals.background.renderer.sharedMaterial.color = new Color(0,0,0);
		
		gameOver = true;
		gameOverReason = reason;
		Data.surviveTime = getSurviveTime();
		Data.deathReason = reason;
		for (var i = 0; i < world.drawables.length; i++) {
			Drawable drawable = (Drawable)world.drawables[i];
			drawable.destroy();
		}
		player.destroy();
		
		destroyGUI();
		SoundPlayer.clear();
	}

	public virtual bool isGameOver() {
		return gameOver;
	}
	
	public virtual bool isDemoOver() {
		return demoOver;
	}
	
	public virtual String getGameOverReason() {
		return gameOverReason;
	}
	
	public virtual float getSurviveTime() {
		return gameModes.getSurviveTime();
	}
	
	public virtual void flash(Color color) {
		flash(color,1f);
	}
	
	public virtual void flash(Color color, float multiplier) {
		flashMultiplier = multiplier;
		flashColor = color;
		flashTimer = flashTime;
	}
	
	public virtual void shake() {
		shake(15);
	}

	public virtual void shake(float shakeTime) {
		shakeTimer = shakeTime;
	}
	
	public virtual Color getBackgroundColor() {
		return backgroundColor;
	}
	
	/// <summary>
	/// Removes the tap hint that launchMode adds for the "jump" mode.
	/// </summary>
	public virtual void firstJump() {
		if (tapSprite != null) {
			tapSprite.destroy();
			tapSprite = null;
		}
		
		removeModeText();
	}
	
	public virtual void launchMode(GameMode mode) {
		// Boss count: outside extreme, 30% chance of 2, otherwise 1; in extreme 25% give 4, 50%
		// give 3 and 25% give 2. The first boss takes the full size and each sibling a smaller
		// one, so size 3 spawns bosses sized 3, 2 and 1.
		if (mode.name == "boss") {
			var size = 1;
			var draw = Rand.getDouble();
			if (!Options.isExtreme() && draw <= 0.3f) size = 2;
			if (Options.isExtreme()) {
				if (draw <= 0.25f) size = 4;
				else if (draw <= 0.75f) size = 3;
				else size = 2;
			}
			Boss b = new Boss(this,size,null);
			world.addDrawable(b);
			while (--size > 0) {
				var sibling = new Boss(this,size,b);
				world.addDrawable(sibling);
			}
			shake(50);
			flash(new Color(0.8f,0.8f,0.8f),3f);
			
			bossLabel.hidden = false;
			bossDescription.text = b.getDescription();
			bossDescription.hidden = false;
			
		} else {
			for (var i = 0; i < evolutionLines.Length; i++) {
				evolutionLines[i].hidden = false;
			}
			
			evolutionLabel.text = mode.description;
			shake();
			flash(new Color(0.8f,0.8f,0.8f));
		}
		// Counted down in seconds in update, which clears the mode text when it reaches zero.
		lastModeTimer = modeDisplayTime;
		
		if (mode.name == "jump") {
			tapSprite = UI.firstToolkit.addSprite("tap.png",0,0);
			tapSprite.positionFromTopLeft(0.15f,0.05f);
			tapSprite.scale = new Vector3(0.25f,0.25f,1f);
		}
		
		// Burst of 30–50 particles at the player, moving five times faster than normal.
		var particles = SquareParticle.spawn(this,getPlayer().getLoc(),globals.playerLevelParticleMaterial,Rand.getInt(30,50));
			for (var i = 0; i < particles.Length; i++) {
				particles[i].moveSpeed *= 5f;
			}
			
		// Picks a sound by the mode's key; a key matching none of these plays nothing.
		if (mode.sound == "body") SoundPlayer.playClip(globals.bodyEvolutionSound);
		if (mode.sound == "cuboid") SoundPlayer.playClip(globals.cuboidEvolutionSound);
		if (mode.sound == "cancer") SoundPlayer.playClip(globals.cancerEvolutionSound);
		if (mode.sound == "commando") SoundPlayer.playClip(globals.commandoEvolutionSound);
		if (mode.sound == "speed") SoundPlayer.playClip(globals.speedEvolutionSound);
		if (mode.sound == "torussian") SoundPlayer.playClip(globals.torussianEvolutionSound);
		if (mode.sound == "roller") SoundPlayer.playClip(globals.rollerEvolutionSound);
		if (mode.sound == "meteor") SoundPlayer.playClip(globals.meteorEvolutionSound);
		if (mode.sound == "pylonian") SoundPlayer.playClip(globals.pylonianEvolutionSound);
		if (mode.sound == "boss") SoundPlayer.playClip(globals.bossEvolutionSound);
		
		spawnManager.addMode(mode);
	}
	
	public virtual void nextLevel() {
		var level = getLevel();
		if (level <= 5 && !Data.demo) {
			// The level has already been raised, so level-1 names the level just finished.
			globals.social.reportAchievement("level_"+(level-1));
			if (damageTaken == 0) globals.social.reportAchievement("level_"+(level-1)+"_nodamage");
			if (totalDamageTaken == 0) globals.social.reportAchievement("level_"+(level-1)+"_flawless");
			if (level-1 == 2 && Options.getDifficulty() == Difficulty.EXTREME) Options.unlockExtremeMode();
		}
		// After the achievements, the new level gets a fresh damage count, a depth 750 further on,
		// an upgraded mesh and a cancer at the player's x and y facing the player's direction,
		// then a safe zone starts.
		damageTaken = 0;
		zOffset += 750;
		cancerMesh.upgrade();
		newLevelTime = getSurviveTime();

		var cancerObject = Cancer.createCancer();
		Cancer cancer = cancerObject.GetComponent<Cancer>();
		cancer.setup(this,new Vector3(getPlayer().getLoc().x,getPlayer().getLoc().y,zOffset),player.getDirection(),false);
		addCancer(cancer);
		world.addDrawable(cancer);
		safeZoneTimer = 120f;
		
		SoundPlayer.playClip(globals.levelUpSound);
	}
	
	public virtual void removeModeText() {
		// A single space rather than an empty string.
		evolutionLabel.text = " ";
		bossLabel.hidden = true;
		bossDescription.hidden = true;
		for (var i = 0; i < evolutionLines.Length; i++) {
			evolutionLines[i].hidden = true;
		}
	}
	
	public virtual void reportDamage() {
		damageTaken++;
		totalDamageTaken++;
	}
	
	/// <summary>
	/// Writes the digits of round(seconds×100), least significant first: 12.34 gives 1234, so
	/// labels 0–3 receive 4, 3, 2, 1. Text is assigned only when it changes, a time of 0 writes
	/// nothing, and digits beyond the sixth label are dropped.
	/// </summary>
	public virtual void updateTimer() {
		var st = getSurviveTime();
		var time = (int)Mathf.Round(st*100);
		var counter = 0;
		while(time > 0) {
			var digit = time - (time/10)*10;
			if (timerLabels[counter].text != "" + digit) timerLabels[counter].text = "" + digit;
			time /= 10;
			counter++;
			if (counter >= timerLabels.Length) return;
		}
	}
	
	public virtual bool isSafeZone() {
		// Extreme mode never has a safe zone.
		return !Options.isExtreme() && safeZoneTimer > 0;
	}
	
	public virtual bool roll(String name) {
		return !isSafeZone() && spawnManager.isSpawn(name);
	}
	
	/// <summary>
	/// Plain probability check, unrelated to the spawn manager and the safe zone.
	/// </summary>
	public virtual bool roll(float chance) {
		return Rand.getDouble() < chance;
	}
	
	public virtual void addCancer(Cancer cancer) {
		foreach (CancerListener c in cancerListeners) {
			c.onNewCancer(cancer);
		}
	}
	
	public virtual Mesh getCancerMesh() {
		return cancerMesh.getMesh();
	}
	
	public virtual float getZOffset() {
		zOffset += 0.01f;
		return zOffset;
	}
	
	public virtual float getViewDistance() {
		return viewDistance;
	}
	
	public virtual bool isMobile() {
		return Options.isMobile();
	}
	
	public virtual bool isStartMode() {
		return startMode;
	}
	
	/// <summary>
	/// Takes a random point in a 1200×1200 square, rotates it by the player's direction in radians
	/// and centres it at the player, then pushes it forward by 600 plus playerDistance. With
	/// direction 0 and distance 100, x lands in [px+100, px+1300] and y in [py−600, py+600].
	/// </summary>
	public virtual Vector3 generateSpawnPoint(float playerDistance) {
		var edge = new Vector3(
			Rand.getDouble(-1f,1f),
			Rand.getDouble(-1f,1f),
			0f);
		var maxDist = 600;
		edge.x *= maxDist;
		edge.y *= maxDist;
		
		var dir = player.getDirection();
	
		edge = new Vector3(
			edge.x*Mathf.Cos(dir) - edge.y*Mathf.Sin(dir),
			edge.x*Mathf.Sin(dir) + edge.y*Mathf.Cos(dir),
			0f);
		
		edge += player.getLoc();
		
		var d = maxDist + playerDistance;
		
		edge.x = edge.x + d*Mathf.Cos(dir);
		edge.y = edge.y + d*Mathf.Sin(dir);
		
		edge.z = player.getLoc().z;
		
		return edge;
	}
	
	/// <summary>
	/// Timer digits are stacked downward from the top-right corner, 32×scale apart, with a "."
	/// after the second label and 5×scale of extra space before it and 15×scale after it. At scale
	/// 1 the offsets run 10, 42, 79 for the dot, then 94. The first three labels start as "0".
	/// </summary>
	public virtual void initGUI() {
		var scale = Options.getGUIScale();
		var introText = new UIText("Intro","Intro.png");
		var introInlineText = new UIText("IntroInline","IntroInline.png");
		var rightOffset = 5;
		var topOffset = 10;
		var timerCount = 6;
		timerLabels = new UITextInstance[timerCount];
		for (var i = 0; i < timerCount; i++) {
			timerLabels[i] = introText.addTextInstance(i >= 3 ? "" : "0", 0f, 0f, scale, 1, Color.white, UITextAlignMode.Right, UITextVerticalAlignMode.Top);
			timerLabels[i].pixelsFromTopRight(rightOffset,topOffset);
			topOffset = (int)(topOffset + 32*scale);
			if (i == 1) {
				topOffset = (int)(topOffset + 5*scale);
				timerColon = introText.addTextInstance(".", 0f, 0f, scale, 1, Color.white, UITextAlignMode.Right, UITextVerticalAlignMode.Top);
				timerColon.pixelsFromTopRight(rightOffset,topOffset);
				topOffset = (int)(topOffset + 15*scale);
			}
		}
		evolutionLabel = introText.addTextInstance("Hold down and\ndrag circle to move", 0.5f, 0.5f, 0.5f*scale, 1, Color.white, UITextAlignMode.Center, UITextVerticalAlignMode.Middle);
		evolutionLabel.pixelsFromCenter((int)(-10*scale),0);
			
		evolutionLines[0] = UI.firstToolkit.addSprite("line.png",0,0);
		evolutionLines[0].pixelsFromCenter((int)(-41*scale),0);
		evolutionLines[0].scale = new Vector3(0.5f*scale,0.5f*scale,0.5f*scale);
		
		evolutionLines[1] = UI.firstToolkit.addSprite("line.png",0,0);
		evolutionLines[1].pixelsFromCenter((int)(17*scale),0);
		evolutionLines[1].scale = new Vector3(0.5f*scale,0.5f*scale,0.5f*scale);
		
		achievementLabel = introText.addTextInstance(" ", 0.5f, 0.5f, 0.5f*scale, 1, Color.white, UITextAlignMode.Center, UITextVerticalAlignMode.Middle);
		achievementLabel.pixelsFromCenter((int)(-150*scale),0);
		achievementLabel.hidden = true;
		
		bossLabel = introInlineText.addTextInstance("BOSS!", 0f, 0f, 1f*scale, 1, Color.white, UITextAlignMode.Center, UITextVerticalAlignMode.Middle);
		bossLabel.pixelsFromCenter((int)(-10*scale),0);
		bossLabel.hidden = true;
		
		bossDescription = introText.addTextInstance(" ", 0.5f, 0.5f, 0.5f*scale, 1, Color.white, UITextAlignMode.Center, UITextVerticalAlignMode.Bottom);
		bossDescription.pixelsFromCenter((int)(-70*scale),0);
		bossDescription.hidden = true;
		
		// On phones both sprites share a centred spot. Otherwise the arrows sit to one side, moved
		// by half their width plus 10 pixels, and are mirrored when lefty flip is set.
		if (isMobile()) {
			arrowSprite = UI.firstToolkit.addSprite("pijlen.png",0,0,1);
			arrowSprite.scale = new Vector3(0.5f*scale,0.5f*scale,1f);
			if (Options.isPhone()) arrowSprite.positionFromCenter(0.4f,0f);
			else if (!Options.isLeftyFlip()) {
				arrowSprite.positionFromCenter(0.4f,-0.5f);
				arrowSprite.position = new Vector2(arrowSprite.position.x+arrowSprite.width/2+10,arrowSprite.position.y);
			} else { // flip controls if is lesser lefty
				arrowSprite.positionFromCenter(0.4f,0.5f);
				arrowSprite.position = new Vector2(arrowSprite.position.x-arrowSprite.width/2-10,arrowSprite.position.y);
			}
			draggerSprite = UI.firstToolkit.addSprite("bol.png",0,0,0);
			draggerSprite.scale = new Vector3(0.5f*scale,0.5f*scale,1f);
			if (Options.isPhone()) draggerSprite.positionFromCenter(0.4f,0f);
			else draggerSprite.positionFromCenter(0.4f,0.3f);
		}

		
	}
	
	public virtual bool isWeb() {
		return Application.platform == RuntimePlatform.WindowsWebPlayer || Application.platform == RuntimePlatform.OSXWebPlayer;
	}
	
	public virtual float getSpeedMultiplier() {
		// Normal uses the base multiplier, hard uses 1.2 times it and any other difficulty 1.4
		// times it; a base of 1 on hard gives 1.2.
		return Options.getDifficulty() == Difficulty.NORMAL ? Data.speedMultiplier : (Options.getDifficulty() == Difficulty.HARD ? Data.speedMultiplier*1.2f : Data.speedMultiplier*1.4f);
	}

	// TIMER CLOCK
	private UITextInstance[] timerLabels;
	
	// EVOLUTION LABEL
	private UITextInstance evolutionLabel;
	
	// EVOLUTION LINES
	private UISprite[] evolutionLines = new UISprite[2];
	
	private UITextInstance timerColon;
	
	// NAVIGATION
	public UISprite arrowSprite;
	public UISprite draggerSprite;
	
	private UISprite tapSprite;
	private UITextInstance bossLabel;
	private UITextInstance bossDescription;
	private UITextInstance achievementLabel;
	
	/// <summary>
	/// The Unity per-frame hook does nothing; all frame logic runs in update(dt).
	/// </summary>
	public virtual void Update() {
	}
	
	public virtual void destroyGUI() {
		for (var i = 0; i < timerLabels.Length; i++) {
			timerLabels[i].destroy();
		}
		timerColon.destroy();
		evolutionLabel.destroy();
		evolutionLines[0].destroy();
		evolutionLines[1].destroy();
		if (isMobile()) {
			arrowSprite.destroy();
			draggerSprite.destroy();
		}
		bossLabel.destroy();
		bossDescription.destroy();
		if (tapSprite != null) tapSprite.destroy();
	}
	
	public virtual void addDrawable(Drawable drawable) {
		world.addDrawable(drawable);
	}
	
}
