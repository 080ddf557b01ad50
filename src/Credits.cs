/*
 * Game-over screen. On enable it reports the run's survival time as a possible high score and
 * shows either the new-high-score labels with a particle burst or the score and previous best. It
 * also picks a tip and records whether the input that ended the run is still held. Update steps
 * the particles and other registered drawables, then waits for a fresh jump, click or tap. That
 * input either returns to the menu or starts another run through the help, controller or game
 * container.
 */
using System;

using UnityEngine;

[System.Serializable]
public class Credits : MonoBehaviour, DrawableInterface
{
	public GameObject gameContainer;
	public GameObject creditsContainer;
	public GameObject menuContainer;
	public GameObject helpContainer;
	public GameObject controllerContainer;

	public AchievementManager social;
	
	public GUIText failYourScoreLabel;
	public GUIText failYourScoreValue;
	public GUIText failHighScoreLabel;
	
	public GUIText newHighScoreLabel;
	public GUIText newHighScoreValue;

	public GUIText reasonLabel;
	public GUIText tipLabel;
	public GameObject background;
	public Camera cam;
	
	public AudioClip buttonHit;

	public GameObject particlePrefab;
	public Material cancerMaterial;
	public Globals globals;
	
	private string[] tips = new string[]{
		"Keep moving forward.\nThe floor below you\ncrumbles under your weight!",
		"Every 5 seconds, the game evolves.\nAdapt or perish!",
		"The text in the middle of the screen\nexplains the latest evolution.",
		"You can jump over enemies.",
		"You can be hit 3 times before you die.",
		"Your lives recharge over time.",
		"The color of your trail shows\nhow many hits you've had.",
		"Bosses will go away after a while.\nAvoid their missiles and endure.",
		"This game was based on an entry\nfor the Ludum Dare competition.",
		"You can jump over or run under Torussians,\ndepending on their size.",
		"Jump over Commandos.\nThey will not turn back.",
		"Apocalypse will cause meteors\nto rain down for 5 seconds.",
		"Pylonians have an exquisite sense of rhythm,\ngreatly admired and respected\nby all other citizens of primitopia.",
		"Torussians are often called banana portals\nby the other citizens of Primitopia,\na nickname they dislike greatly.",
		"Meteors are a slightly less evolutionary\nsuccesful species of Cuboids.",
		"Very smart Cuboids will run\ntowards you instead of fleeing from you.",
		"Look out for sneaky Torussians!\nThey will crouch when you get near.\nYou can recognize them by their eyes.",
		"Primitopia is a very hostile\nenvironment for perfect spheres.",
		"Spherie once became friends\nwith a special cuboid, but the other\ncuboids didn't tolerate their friendship.",
		"The music was composed by Nova Harmon."
		
	};
	
	/// <summary>
	/// Indices into tips shown in order on the first visits, one per visit; how far the queue has
	/// got is kept in PlayerPrefs under "lastTip".
	/// </summary>
	private int[] tipQueue = new int[]{0,1,2};

	/// <summary>
	/// False while the jump or click that ended the run may still be held, so that input can't
	/// restart the game at once.
	/// </summary>
	private bool readyForReset = true;
	
	/// <summary>
	/// Drawables registered through addDrawable are stepped every Update and destroyed when dead or
	/// when this screen is disabled.
	/// </summary>
	private UnityScript.Lang.Array drawables = new UnityScript.Lang.Array();
	
	public virtual void OnEnable () {

		float highScore = social.getHighScore(Options.getDifficulty(), Options.isExtreme());
		
		// Tints the background 30% of the way from the terrain material's color toward white.
		// Because this edits the shared material, the particles spawned below with that material
		// get the same tint.
		background.renderer.sharedMaterial.color = Color.Lerp(cancerMaterial.color, new Color(1f,1f,1f), 0.3f);
		
		float yourScore = Data.surviveTime;
		
		// A true result means this run beat the stored best for the current difficulty and extreme
		// setting.
		if(social.reportHighScore(Options.getDifficulty(), Options.isExtreme(), yourScore)) {
			
						// new high score
			failYourScoreLabel.gameObject.active = false;
			failYourScoreValue.gameObject.active = false;
			failHighScoreLabel.gameObject.active = false;
			
			newHighScoreLabel.gameObject.active = true;
			newHighScoreValue.gameObject.active = true;
			// Rounds to two decimals: 12.3456 becomes 1234.56, rounds to 1235, then 12.35.
			newHighScoreValue.text = ""+(Mathf.Round(yourScore*100)/100);
			
			// Burst of 150 particles, each shifted sideways by a random offset from
			// Rand.getDouble(-50, 50), then initialised and sped up fivefold.
			SquareParticle[] particles = SquareParticle.spawn(this,new Vector3(0f,-15f,-15f), background.renderer.sharedMaterial, 150);
			foreach(SquareParticle p in particles){
				p.loc.x = p.loc.x + Rand.getDouble(-50f, 50f);
				p.init();
				p.moveSpeed = p.moveSpeed*5;
			}
			
						
		} else {
			failYourScoreLabel.gameObject.active = true;
			failYourScoreValue.gameObject.active = true;
			failYourScoreValue.text = ""+(Mathf.Round(yourScore*100)/100);
			
						failHighScoreLabel.gameObject.active = true;
			failHighScoreLabel.text = "high score   "+(Mathf.Round(highScore*100)/100);
			
			newHighScoreLabel.gameObject.active = false;
			newHighScoreValue.gameObject.active = false;
			newHighScoreValue.text = ""+(Mathf.Round(yourScore*100)/100);
		}
		
		tipLabel.text = getRandomTip();
		reasonLabel.text = Data.deathReason;
		
		// These two death reasons replace the random tip with advice for that cause; the strings
		// must match Data.deathReason exactly.
		if(Data.deathReason == "a Commando got to you!")
			tipLabel.text = "Jump over commandos.\nThey will not turn back.";
		
	    if(Data.deathReason == "you hit a Torussian!")
			tipLabel.text = "You can jump over small Torussians.\nTorussians kill you instantly.\nAvoid them at all costs!";
		
		// avoid reset directly after gameover
		if(Input.GetAxis("Jump") == 1)
			readyForReset = false;

		// On mobile the flag always starts false, so only a tap begun on this screen counts.
		if(Options.isMobile() || Input.GetMouseButton(0))
			readyForReset = false;
		
		((SoundPlayer)GetComponent(typeof(SoundPlayer))).play();
	}
	
	public virtual void addDrawable (Drawable drawable) {
		drawables.push(drawable);
	}


	
	
	public virtual void Update () {

		float dt = Time.deltaTime;
		// Converts seconds to frames at Data.FPS: at 60 FPS, a 1/30 s frame gives dt = 2.
		dt /= (1f/Data.FPS);

		// update drawables
		for(int i = 0; i < drawables.length; i++) {
			var drawable = (Drawable) drawables[i];
			drawable.update(dt, true);
			
			if(drawable.isDead()) {
				drawable.destroy();
				// Removing shifts later entries down, so i is stepped back to avoid skipping the
				// next one.
				drawables.RemoveAt(i);
				i--;
			}
		}
		
		
		// test input to return to menu
		if(!Options.isMobile()) {
			bool jumpPressed = Input.GetAxis("Jump") == 1;
			if(jumpPressed && readyForReset)
				launchGame();
		}		
		
		// A press begun on this screen re-arms the flag, so the not-ready branch on release only
		// swallows a press that started before this screen was enabled.
		if(Input.GetMouseButtonDown(0))
			readyForReset = true;
		
		
		if(Input.GetMouseButtonUp(0)) {
			if(!readyForReset)
				readyForReset = true;
			else
				processClick(Input.mousePosition);
		}
		
	}

	public virtual void processClick (Vector2 pos) {
		
		pos = cam.ScreenToViewportPoint(pos);
		
		// Viewport x 0.5 to 1 and y 0.1 to 0.3 is the lower-right area holding the back button; a
		// click anywhere else starts a new run.
		if(pos.x >= 0.5f && pos.x <= 1f && pos.y >= 0.1f && pos.y <= 0.3f) { // bottom-right, back button
			
			SoundPlayer.playClip(buttonHit);
			creditsContainer.SetActiveRecursively(false);
			menuContainer.SetActiveRecursively(true);
			
		} else {
			launchGame();
		}
	}
	
	public virtual void launchGame () {
		
		// In trade-fair mode the help screen is shown instead, with Data.startGameAfterwards set
		// to true. Otherwise the controller settings screen or the game opens, depending on
		// Data.controller.
		if(Data.tradeFair) {
			SoundPlayer.playClip(buttonHit);
			Data.startGameAfterwards = true;
			creditsContainer.SetActiveRecursively(false);
			helpContainer.SetActiveRecursively(true);
		} else {
			SoundPlayer.playClip(buttonHit);
			creditsContainer.SetActiveRecursively(false);
			
			if(Data.controller)
				controllerContainer.SetActiveRecursively(true);	
			else
				gameContainer.SetActiveRecursively(true);
		}
	}
	
	/// <summary>
	/// PlayerPrefs.GetInt returns 0 when "lastTip" is unset, so the first three visits show tips 0,
	/// 1 and 2 in turn. After that, the counter stays at 3 and the index comes from Rand.getInt
	/// with 2 as the lower bound.
	/// </summary>
	public virtual string getRandomTip () {
		
		int lastTip = PlayerPrefs.GetInt("lastTip");
		
		if(lastTip < tipQueue.Length) {
			
			string tip = tips[tipQueue[lastTip]];
			PlayerPrefs.SetInt("lastTip", lastTip+1);
			return tip;
		}
		
		
		int i = Rand.getInt(2, tips.Length-1);
		return tips[i];
	}
	
	public virtual void OnDisable () {
		
		// destroy and remove drawables
		foreach(Drawable drawable in drawables)
			drawable.destroy();
		
		// A fresh array leaves nothing from this visit for the next OnEnable.
		drawables = new UnityScript.Lang.Array();
	}
}
