using UnityEngine;

[System.Serializable]
public class MainMenu : MonoBehaviour {
	public GameObject gameContainer, menuContainer, helpContainer, optionsContainer;
	public DefaultDisabler highlightPlay, highlightHelp, highlightOptions;
	public GameObject social;
	public GameObject demoScreen, normalScreen, presentsScreen;
	public AudioClip buttonHit;
	public GameObject cancerPrefab;
	public Material cancerMaterial;
	public Globals globals;
	public Camera cam;
	
	
	public virtual void Start () {
		
	}
	
	
	
	/// <summary>
	/// The shared cancer list is built only once, the first time the menu is enabled while it is
	/// empty.
	/// </summary>
	public virtual void OnEnable () {
		if (Cancer.allCancers.length == 0) 
			Cancer.generateCancers(this.globals.cancerPrefab, this.globals.cancerMaterial);
			
		//Show the game title at the center on some platforms
		if (Data.demo) 
				((DefaultDisabler)this.demoScreen.GetComponent(typeof(DefaultDisabler))).enable(true);
		//Or on another place on the others
		else if(Application.platform == RuntimePlatform.Android) 
			((DefaultDisabler)this.presentsScreen.GetComponent(typeof(DefaultDisabler))).enable(true);
		else	
			((DefaultDisabler)this.normalScreen.GetComponent(typeof(DefaultDisabler))).enable(true);
		
	}
	
	public virtual void Update () {
		//On mouse down, highlight the pressed option
		if (Input.GetMouseButtonDown(0)) {
			var mousePos = Input.mousePosition;
			this.processMouseDown(mousePos);
		}
		//On mouse up, act accordingly.
		if (Input.GetMouseButtonUp(0)) {
			var mousePos = Input.mousePosition;
			this.processMouseUp(mousePos);
		}

	}
	
	public virtual void processMouseDown (Vector2 pos) {
		pos = this.cam.ScreenToViewportPoint(pos);
		
		// The Options test is not chained to the Help test, but their y ranges only meet at 0.7,
		// so one tap normally highlights one item; Play is only checked when Options misses.
		if (0.3f <= pos.x && pos.x < 0.6f &&
		    0.7f <= pos.y && pos.y <= 0.8f) {			
			this.highlightHelp.enable();
		}
		if (0.3f <= pos.x && pos.x <= 0.9f &&
		    0.6f <= pos.y && pos.y <= 0.7f) {			
			this.highlightOptions.enable();
		}
		else if (0.3f <= pos.x && pos.x <= 1.0f &&
		         0.4f <= pos.y && pos.y <= 0.6f) {			
			this.highlightPlay.enable();
		}
	}	

	
	/// <summary>
	/// The regions here must match those in processMouseDown, or the highlighted item will differ
	/// from the one that acts.
	/// </summary>
	public virtual void processMouseUp (Vector2 pos) {
		pos = this.cam.ScreenToViewportPoint(pos);

		//Leaderboard
		if (0.0f <= pos.x && pos.x <= 0.5f &&
		    0.9f <= pos.y && pos.y <= 1.0f) 
			{
			SoundPlayer.playClip(this.buttonHit);
			//Show only if logged in
			var achievements = ((AchievementManager)this.social.GetComponent(typeof(AchievementManager)));
			if (achievements.isLogged()) {
				Social.ShowLeaderboardUI();
			}
		}
		//Achievements
		if (0.5f <= pos.x && pos.x <= 1.0f &&
		    0.9f <= pos.y && pos.y <= 1.0f) 
			{
			SoundPlayer.playClip(this.buttonHit);
			//Show only if logged in
			var achievements = ((AchievementManager)this.social.GetComponent(typeof(AchievementManager)));
			if (achievements.isLogged()) {
				Social.ShowAchievementsUI();
			}
		}
		else 
		//Help
		if (0.3f <= pos.x && pos.x < 0.6f &&
		    0.7f <= pos.y && pos.y <= 0.8f) {			
			SoundPlayer.playClip(this.buttonHit);
			//Set to proceed to afterwards
			Data.startGameAfterwards = false;
			//Hide the menu
			this.menuContainer.SetActiveRecursively(false);
			//Show the help
			this.helpContainer.SetActiveRecursively(true);									
		}
		//Options
		else if (0.3f <= pos.x && pos.x <= 0.9f &&
		    0.6f <= pos.y && pos.y <= 0.7f) {			
			SoundPlayer.playClip(this.buttonHit);
			//Hide the menu
			this.menuContainer.SetActiveRecursively(false);
			//Show the options
			this.optionsContainer.SetActiveRecursively(true);							
		}
		//Play
		else if (0.3f <= pos.x && pos.x <= 1.0f &&
		    0.4f <= pos.y && pos.y <= 0.6f) {			
			SoundPlayer.playClip(this.buttonHit);
			// A missing "firstTime" key reads as 1, so a fresh install shows the help before the
			// first game.
			var firstTime = PlayerPrefs.GetInt("firstTime", 1);
			//If the first time,
			//Hide the menu
			this.menuContainer.SetActiveRecursively(false);
			//Show the help and start the game later
			if (firstTime == 1) {
				Data.startGameAfterwards = true;
				this.helpContainer.SetActiveRecursively(true);
			}
			//Else, show the game
			else
				this.gameContainer.SetActiveRecursively(true);
		}
		
		
		// Every highlight is cleared on release, whether or not a button was hit.
		this.highlightPlay.disable();
		this.highlightHelp.disable();
		this.highlightOptions.disable();

	}
	

}
