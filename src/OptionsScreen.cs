/*
 * Options screen: taps in fixed viewport regions change settings through Options, play the button
 * sound and refresh the switches, and a tap in the bottom strip returns to the menu. updateLabels
 * rebuilds the visible state from the stored options, first one frame after enabling and again
 * after each change. Each on/off setting uses a pair of textures indexed 0 and 1, with the one
 * matching the setting shown. Difficulty cannot be changed in the demo build, and the extreme
 * switches only react once extreme mode is unlocked.
 */
using UnityEngine;

[System.Serializable]
public class OptionsScreen : MonoBehaviour {
	public GameObject optionsContainer;
	public GameObject menuContainer;
	public GUITexture[] difficultyLabels = new GUITexture[3];
	public GUITexture[] soundSwitch = new GUITexture[2];
	public GUITexture[] musicSwitch = new GUITexture[2];
	public GUITexture[] lowQualitySwitch = new GUITexture[2];
	public GUITexture[] extremeSwitch = new GUITexture[2];
	/// <summary>
	/// Index 0 holds the locked message and index 1 the label shown once extreme mode is unlocked.
	/// </summary>
	public GUIText[] extremeLabels = new GUIText[2];
	public GUIText flipLabel;
	public GUITexture[] flipSwitch = new GUITexture[2];
	public Camera cam;
	public AudioClip buttonHit;
	private bool firstUpdate;
	
	public virtual void OnEnable () {
		this.firstUpdate = true;
		
		if (Data.demo) {
			// In the demo build, the locked message says that more modes need the full game.
			this.extremeLabels[0].text = "Buy the full game to\nunlock more difficulty modes.";
		}
	}
	
	public virtual void Update () {
		//After waiting just one frame (guitextures AWAKE cannot run the frame they are activated)
		if (this.firstUpdate) {
			this.firstUpdate = false;
			//Set up the labels to show the current settings
			this.updateLabels();
		}
		

		
		
		//On mouse down, activate the tapped button and set the changes.
		if (Input.GetMouseButtonDown(0)) {
			var mousePos = Input.mousePosition;
			this.processMouseDown(mousePos);
		}
		
	}
	
	
	public virtual void processMouseDown (Vector2 pos) {
		// All regions below are viewport fractions; in each row, the left column from 0.60 to 0.79
		// turns a setting on and the right column from 0.79 to 0.94 turns it off.
		pos = this.cam.ScreenToViewportPoint(pos);
		
		
		
		//Check the tapped regions and apply changes or back to the menu
		if (0.600f <= pos.x && pos.x < 0.79f &&
		    0.64f <= pos.y && pos.y <= 0.73f) {
			Options.setMusic(1);
			SoundPlayer.playClip(this.buttonHit);
			this.updateLabels();
		}
		else if (0.79f <= pos.x && pos.x <= 0.94f &&
		         0.64f <= pos.y && pos.y <= 0.73f) {
			Options.setMusic(0);
			SoundPlayer.playClip(this.buttonHit);
			this.updateLabels();
		}
		else if (0.600f <= pos.x && pos.x < 0.79f &&
		    0.74f <= pos.y && pos.y <= 0.82f) {
			Options.setSound(1);
			SoundPlayer.playClip(this.buttonHit);
			this.updateLabels();
		}
		else if (0.79f <= pos.x && pos.x <= 0.94f &&
		         0.74f <= pos.y && pos.y <= 0.82f) {
			SoundPlayer.playClip(this.buttonHit);
			Options.setSound(0);
			this.updateLabels();
		}	
		else if (0.600f <= pos.x && pos.x < 0.79f &&
		    0.56f <= pos.y && pos.y <= 0.73f) {
			// The music rows are tested first, so these two low-resolution branches are only
			// reached by taps from 0.56 up to below 0.64.
			Options.setLowRes(true);
			SoundPlayer.playClip(this.buttonHit);
			this.updateLabels();
		}
		else if (0.79f <= pos.x && pos.x <= 0.94f &&
		         0.56f <= pos.y && pos.y <= 0.73f) {
			Options.setLowRes(false);
			SoundPlayer.playClip(this.buttonHit);
			this.updateLabels();
		}
		else if (0.600f <= pos.x && pos.x < 0.79f &&
		    0.16f <= pos.y && pos.y <= 0.24f && Options.isExtremeModeUnlocked()) {
			// While extreme mode is locked, taps in this row match none of the later regions and
			// so do nothing.
			Options.setExtreme(true);
			SoundPlayer.playClip(this.buttonHit);
			this.updateLabels();
		}
		else if (0.79f <= pos.x && pos.x <= 0.94f &&
		         0.16f <= pos.y && pos.y <= 0.24f && Options.isExtremeModeUnlocked()) {
			Options.setExtreme(false);
			SoundPlayer.playClip(this.buttonHit);
			this.updateLabels();
		}	
		else if (0.600f <= pos.x && pos.x < 0.79f &&
		    0.48f <= pos.y && pos.y <= 0.55f) {
			Options.setLeftyFlip(true);
			SoundPlayer.playClip(this.buttonHit);
			this.updateLabels();
		}
		else if (0.79f <= pos.x && pos.x <= 0.94f &&
		         0.48f <= pos.y && pos.y <= 0.55f) {
			Options.setLeftyFlip(false);
			SoundPlayer.playClip(this.buttonHit);
			this.updateLabels();
		}	
		//If clicked on the difficulties
		else if (0.26f <= pos.y && pos.y <= 0.35f &&
			!Data.demo) {
			// The difficulty row splits the width in three: 0.04 to 0.37 is easy, 0.37 to 0.63
			// normal and 0.63 to 0.96 hard; a tap elsewhere in the row changes nothing but still
			// refreshes the labels.
			if (0.040f <= pos.x && pos.x < 0.37f) {
			   SoundPlayer.playClip(this.buttonHit);
			   Options.setDifficulty(Difficulty.easy);
			}
			else if (0.37f <= pos.x && pos.x < 0.63f) {
				SoundPlayer.playClip(this.buttonHit);
			    Options.setDifficulty(Difficulty.normal);
			}
			else if (0.63f <= pos.x && pos.x <= 0.960f) {
				SoundPlayer.playClip(this.buttonHit);
			    Options.setDifficulty(Difficulty.hard);
			}
			this.updateLabels();
		}
		//If clicked outside, back to the menu
		else if (0 <= pos.x && pos.x < 1.0f &&
		         0 <= pos.y && pos.y <=  0.12f) {
			// The bottom strip up to 0.12 closes the options and reactivates the whole menu
			// container.
			SoundPlayer.playClip(this.buttonHit);
			//No more options
			this.optionsContainer.SetActiveRecursively(false);
			//To the menu
			this.menuContainer.SetActiveRecursively(true);
		}
	}
	
	public virtual void OnDisable () {
	}
	
	
	/// <summary>
	/// Reads every option back from Options and shows the matching texture of each pair.
	/// </summary>
	public virtual void updateLabels()
	{		
		//Music
		var music = Options.getMusic();
		// The values from getMusic and getSound are used directly as indexes, with 1 minus the
		// value as the other index, so they must be 0 or 1.
		this.musicSwitch[music].active = true;
		this.musicSwitch[1-music].active = false;
		//Sound
		var sound = Options.getSound();
		this.soundSwitch[sound].active = true;
		this.soundSwitch[1-sound].active = false;
		//Low resolution
		var lowRes = (!Options.isLowRes() ? 0 : 1);
		// Boolean options are mapped to 0 for false and 1 for true so they can share the same pair
		// indexing.
		this.lowQualitySwitch[lowRes].active = true;
		this.lowQualitySwitch[1-lowRes].active = false;
		//Difficulty
		var difficulty = Options.getDifficulty();
		for (var i=0; i < 3; i++) {
			// Labels 0 to 2 are compared with the difficulty's integer value, and only the
			// matching one is shown.
			var hit = ((int)difficulty == i);
			this.difficultyLabels[i].active = hit;
		}
		//Extremevosity
		if (!Options.isExtremeModeUnlocked()) {
		//Hidden labels
			this.extremeLabels[1].active = false;
			// When extreme mode is locked, the unlocked label and both switches are hidden,
			// leaving only the locked message.
			this.extremeSwitch[0].active = false;
			this.extremeSwitch[1].active = false;
		}
		else {
		//Unlocked labels
			this.extremeLabels[0].active = false;
			
			var extremeMode = (!Options.isExtreme() ? 0 :1);
			this.extremeSwitch[extremeMode].active = true;
			this.extremeSwitch[1-extremeMode].active = false;
		}
		//Lefty flip
		if (!Options.isPhone()) {
			((DefaultDisabler)this.flipLabel.GetComponent(typeof(DefaultDisabler))).enable(true);			
			// On non-phone platforms, the flip label and switches go through
			// DefaultDisabler.enable, so that the objects stay active; on phones they are left as
			// they are.
			var flip = (!Options.isLeftyFlip() ? 0 :1);
			((DefaultDisabler)this.flipSwitch[flip].GetComponent(typeof(DefaultDisabler))).enable(true);
			((DefaultDisabler)this.flipSwitch[1-flip].GetComponent(typeof(DefaultDisabler))).enable(false);
		}
		
	}
}
