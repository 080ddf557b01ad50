/*
 * Schedules the game's evolutions. update counts survival time and, once the mode timer has run
 * out and a rhythm beat boundary is crossed, either advances the level or asks generateMode for a
 * new mode and hands it to game.launchMode. Permanent modes pile up in currentPermanentModes,
 * while a temporary mode lasts only until the next such tick. After that its name goes into
 * previousTempModes, where it still satisfies other modes' requirements. modeQueue forces the
 * opening modes in order, and init applies the difficulty and extreme settings.
 */
using UnityEngine;
using System;

[System.Serializable]
public class GameModeGenerator
{
	/// <summary>
	/// Names that must be picked first, in this order. modeQueueCounter marks the next one, and
	/// generateMode offers only that name until the queue is used up.
	/// </summary>
	public string[] modeQueue = new string[]{"jump", "shield"};
	
	public GameMode[] modes = new GameMode[]{
		new GameMode("jump", "Tap anywhere\nto jump!", true, new string[]{}, 1, "body"),
		new GameMode("shield", "Avoid\nthe cuboids!", true, new string[]{"jump"}, 1, "cuboid", 0.6f),
		new GameMode("smartmobs", "Smarter cuboids!", true, new string[]{"shield"}, 1, "cuboid"),
		new GameMode("smartermobs", "Brilliant cuboids!", true, new string[]{"smartmobs"}, 2, "cuboid"),
		new GameMode("mobs", "More cuboids!", true, new string[]{"shield"}, 2, "cuboid"),
		new GameMode("fastmobs", "Faster cuboids!", true, new string[]{"shield"}, 1, "cuboid"),
		new GameMode("fastermobs", "Cuboids\non steroids!", true, new string[]{"fastmobs"}, 2, "cuboid"),
		
		new GameMode("cancerangle", "Twisty terrain!", true, new string[]{"shield"}, 1, "cancer"),
		new GameMode("rabiesmobs", "Rabies cuboids!", false, new string[]{"shield"}, 1, "cuboid"),
		new GameMode("cancerangle2", "Very twisty\nterrain!", true, new string[]{"cancerangle"}, 2, "cancer"),
		
		new GameMode("commando", "Commandos!", true, new string[]{"jump"}, 2, "commando", 0.3f),
		new GameMode("fastcommando", "Fast commandos!", true, new string[]{"commando"}, 2, "commando"),
		new GameMode("commandosquad", "Commando squads!", true, new string[]{"commando"}, 2, "commando"),
		
		new GameMode("speedboost", "Temporary\nspeed boost!", false, new string[]{"jump"}, 1, "speed"),
		new GameMode("megaspeedboost", "Mega\nspeed boost!", false, new string[]{"speedboost"}, 2, "speed"),
		
		new GameMode("tunnel", "Avoid\nthe torussians!", true, new string[]{"jump"}, 1, "torussian", 0.3f),
		new GameMode("smalltunnel", "Torussian gangs!", true, new string[]{"tunnel"}, 1, "torussian"),
		new GameMode("closingtunnel", "Sneaky torussians!", true, new string[]{"tunnel"}, 2, "torussian"),
		new GameMode("swimmingtunnel", "Swimming\nTorussians!", true, new string[]{"tunnel"}, 2, "torussian"),
		
		new GameMode("shakingcancer", "Shaky terrain!", true, new string[]{"jump"}, 1, "cancer"),
		new GameMode("movingcancer", "Very shaky\nterrain!", true, new string[]{"shakingcancer"}, 2, "cancer"),
		new GameMode("longmovingcancer", "Extremely shaky\nterrain!", true, new string[]{"movingcancer"}, 2, "cancer"),
		new GameMode("shrinkingcancer", "Shrinking terrain!", true, new string[]{"jump"}, 1, "cancer"),

		new GameMode("roller", "Jump over\nrollers!", true, new string[]{"jump"}, 1, "roller", 0.3f),
		new GameMode("movingroller", "Rollers\nnow move!", true, new string[]{"roller"}, 1, "roller"),
		new GameMode("longmovingroller", "Rollers\nmove faster!", true, new string[]{"movingroller"}, 2, "roller"),
		new GameMode("fatroller", "Fat rollers!", true, new string[]{"roller"}, 1, "roller"),
		new GameMode("spinningroller", "Spinning rollers!", true, new string[]{"roller"}, 1, "roller"),

		new GameMode("fly", "Hold finger down\nto jump FAR!", true, new string[]{"jump"}, 1, "body"),

		new GameMode("debris", "Avoid\nthe meteors!", true, new string[]{"jump"}, 1, "meteor", 0.5f),
		new GameMode("moredebris", "More meteors!", true, new string[]{"debris"}, 2, "meteor", 0.3f),
		new GameMode("heavydebris", "Bigger meteors!", true, new string[]{"debris"}, 1, "meteor"),
		new GameMode("apocalypse", "Apocalypse now!", false, new string[]{"jump"}, 2, "meteor"),

		new GameMode("pillar", "Avoid\nthe Pylonians!", true, new string[]{"jump"}, 1, "pylonian", 0.5f),
		new GameMode("movingpillar", "Moving\nPylonians!", true, new string[]{"pillar"}, 1, "pylonian"),
		new GameMode("bigpillar", "Big Pylonians!", true, new string[]{"pillar"}, 1, "pylonian"),
		new GameMode("fastpillar", "Fast Pylonians!", true, new string[]{"movingpillar"}, 2, "pylonian"),
		new GameMode("rabiespillar", "Rabies Pylonians!", false, new string[]{"pillar"}, 1, "pylonian"),

		new GameMode("big", "You've grown!", true, new string[]{"jump"}, 1, "body"),
		new GameMode("bigger", "You've grown\neven bigger!", true, new string[]{"big"}, 2, "body"),

	  	new GameMode("boss", "Boss!", false, new string[]{"impossible"}, 1, "boss")
		
    	};
	
	/// <summary>
	/// Maps each mode name to its GameMode; hasMode and generateMode's already-active check look
	/// names up here.
	/// </summary>
	public Boo.Lang.Hash currentPermanentModes = new Boo.Lang.Hash(); // mode names
	
	public bool hasTempMode = false;
	public GameMode currentTempMode;
	/// <summary>
	/// Names of temporary modes that have ended, each stored as true. They count toward other
	/// modes' requirements but not toward hasMode.
	/// </summary>
	public Boo.Lang.Hash previousTempModes = new Boo.Lang.Hash(); // mode names
		
	public int nModes = 0;
	public int modeInterval = 5; // seconds
	public int nModesPerLevel = 6;
	/// <summary>
	/// Each level adds this many permanent picks to nPermanentModesLeft, so unused picks carry over
	/// to later levels.
	/// </summary>
	public int nPermanentModesPerLevel = 5;
	
	public int nModesLeft; // cur level
	public int nPermanentModesLeft;
	
	public float surviveTime = 0f;
	/// <summary>
	/// Time until the next pick. It is increased rather than reset after each pick, so any
	/// overshoot past zero is carried into the next wait.
	/// </summary>
	public float newModeTimer =2.0f; // secs
	
	public int level = 1;

	public int modeQueueCounter = 0;
	
	public Game game;
	

	public GameModeGenerator(Game game) {
		
		this.game = game;

		nPermanentModesLeft = nPermanentModesPerLevel;
		nModesLeft = nModesPerLevel;
	}

	public virtual void init () {
		
		currentTempMode = null;
		
		// Harder settings reach the first pick after 1 instead of 2.
		if(Options.getDifficulty() != Difficulty.EASY)
			newModeTimer = 1f;

		// Extreme mode starts with every spawnMechanic mode added to the spawn manager and every
		// permanent mode marked current. It also empties the queue so no opening order is forced.
		if(Options.isExtreme()) {
			
			for(int i = 0; i < modes.Length; i++) {
				
				GameMode m = modes[i];
				
				if(m.spawnMechanic)
					game.spawnManager.addMode(m);
				
				if(m.permanent) {
					
					currentPermanentModes[m.name] = m;
				}
				
				
			}
			modeQueue = new string[0];
		}
	}

	public virtual void  update (float dt, bool tick) {
		
		float prevSurviveTime = surviveTime;

		surviveTime += dt;
		newModeTimer -= dt;
		
		// True when surviveTime crosses a multiple of the rhythm time. With a rhythm time of 0.5,
		// going from 1.48 to 1.52 gives floors 2 and 3, so picks land on beats.
		bool rythmTick = Mathf.Floor(prevSurviveTime/game.getRythmTime()) < Mathf.Floor(surviveTime/game.getRythmTime());
		
		if(newModeTimer <= 0  && rythmTick ) {
			
			// With modeInterval 5 and evolutionSpeedMultiplier 2, the next pick comes at least 2.5
			// later.
			newModeTimer += (float)modeInterval / Data.evolutionSpeedMultiplier;
			
			// A tick with no modes left in the level is spent on the level change and launches no
			// mode. With 6 modes per level, the sixth mode launched is the boss and the following
			// tick raises the level.
			if(nModesLeft == 0) {
				
				// este nivel terminado
				level++;
				nModesLeft = nModesPerLevel;
				nPermanentModesLeft += nPermanentModesPerLevel;
				game.nextLevel();
				
				if(hasTempMode) {
					
					previousTempModes[currentTempMode.name] = true;
					hasTempMode = false;
				}
	
				
			}
			else {
				
				// The previous temporary mode ends at every tick, whether or not a new mode is
				// found.
				if(hasTempMode) {
					
					previousTempModes[currentTempMode.name] = true;
					hasTempMode = false;
				}
				
				GameMode newMode = generateMode();
				
				// When nothing qualifies, the tick is lost: the timer has already been pushed
				// forward and nModesLeft stays unchanged.
				if(newMode != null) {
					
					nModesLeft--;
					
					// Only a launched mode that matches the queued name advances the queue.
					if( modeQueueCounter < modeQueue.Length)
						if(modeQueue[modeQueueCounter] == newMode.name)modeQueueCounter++;
					
					if(newMode.permanent) {
						
						nModes++;
						nPermanentModesLeft --;
						
						currentPermanentModes[newMode.name] = newMode;
						
					} else {
												
						hasTempMode = true;
						currentTempMode = newMode;
					}
					
					// The boss adds a full extra modeInterval that is not divided by the evolution
					// speed, so at multiplier 1 the next tick comes about 10 later.
					if(newMode.name == "boss") newModeTimer += modeInterval;
					
					game.launchMode(newMode);					
				}
			}
		}
	}

	public virtual GameMode generateMode () {
							
		// Holds table indices that pass every check; one is chosen with Rand.getInt, and null is
		// returned when the list stays empty.
		UnityScript.Lang.Array possibleModes = new UnityScript.Lang.Array();
		
		for(int i = 0; i < modes.Length; i++) {
			
			bool possible = true;
			GameMode m = modes[i];
			
			// check if this is a boss and boss is the last mode of the level
			if(nModesLeft == 1 && m.name == "boss") return m;						
			
			// check if all required modes are set
			for(int j = 0; j < m.requires.Length; j++)
				if(!hasMode(m.requires[j]) && !previousTempModes.Contains(m.requires[j]))
					possible = false;
			
			// check if no more permanent modes are left
			if(m.permanent && nPermanentModesLeft == 0)
				possible = false;
			
			// A permanent mode already active is never offered again.
			if(currentPermanentModes.Contains(m.name))
				possible = false;
			
			// do not choose modes the player didn't learn yet
			if(level < m.minLevel && Options.getDifficulty() == Difficulty.EASY)
				possible = false;
			
			// check mode queue
			if( modeQueueCounter < modeQueue.Length)
				if(modeQueue[modeQueueCounter] != m.name)
					possible = false;
			
			// Once the level reaches 3 on easy, or 2 on other difficulties, nothing but fly
			// qualifies until the player has it.
			if(Options.getDifficulty() == Difficulty.EASY && level >= 3 && !hasMode("fly") && m.name != "fly")
				possible = false;
			
			if(Options.getDifficulty() != Difficulty.EASY && level >= 2 && !hasMode("fly") && m.name != "fly")
				possible = false;
			
			// voeg toe aan pot indien geen requirements zijn
			if(possible) possibleModes.push(i);
		}
		
		if(possibleModes.length == 0)
			return null;
		
		int k = Rand.getInt(0, possibleModes.length-1);
		return modes[(int)possibleModes[k]];
		
	}
	
	public virtual int getLevel () {
		
		return level;		
	}
	
	public virtual bool hasMode (string name) {
		
		return currentPermanentModes.Contains(name) || (hasTempMode && currentTempMode.name == name);
	}
	
	/// <summary>
	/// Returns true exactly once per active mode object, on the first call after it becomes active.
	/// It is always false in extreme mode or for modes that aren't active.
	/// </summary>
	public virtual bool modeFirstTime (string name) {
		
		if(Options.isExtreme()) return false;
		
		if(!hasMode(name)) return false;
		
		// A temporary mode isn't in the hash, so the as-cast gives null and the current temporary
		// mode is used instead.
		GameMode m = currentPermanentModes[name] as GameMode;
		
		if(m == null)
			m = currentTempMode;
		
		if(m.firstTime) {
			m.firstTime = false;
			return true;
		}
		
		return false;
	}

	public virtual float getSurviveTime () {
		return surviveTime;
	}

	public virtual int getNModes () {
		
		return nModes;
	}
}
