using UnityEngine;

[System.Serializable]
public class Help : MonoBehaviour {
	public GUITexture returnLabel, continueLabel;
	public GameObject gameContainer, menuContainer, helpContainer;
	public bool firstUpdate;
	public AudioClip buttonHit;
	private bool readyForNextScene;


	public virtual void OnEnable () {
		this.firstUpdate = true;
		this.readyForNextScene = false;
	}
	
	/// <summary>
	/// The labels are set one frame after activation because GUITextures cannot wake up in the
	/// frame they are activated.
	/// </summary>
	public virtual void Update () {
		//After waiting just one frame (guitextures AWAKE cannot run the frame they are activated)
		if (this.firstUpdate) {
			this.firstUpdate = false;
			//Whether we start the game after showing the help
			if (Data.startGameAfterwards) {
				this.continueLabel.active = true;
				this.returnLabel.active = false;
			}
			else {
				this.continueLabel.active = false;
				this.returnLabel.active = true;
			}
		}
		
		//When the focused control is a button, 'Jump' activates it.
		var jumpButtonPressed = (Input.GetAxis("Jump")==1);
		// A held Jump from the previous screen is ignored until it has been released once, so one
		// press cannot skip through the help.
		if (jumpButtonPressed && this.readyForNextScene)
			this.proceed();
		else if (!jumpButtonPressed && !this.readyForNextScene)
			this.readyForNextScene = true;
		
		//On mouse up , proceed
		if (Input.GetMouseButtonUp(0))
			this.proceed();
		
	}

	
	/// <summary>
	/// Storing 0 under "firstTime" stops the menu from routing Play through the help again.
	/// </summary>
	public virtual void proceed () {
		SoundPlayer.playClip(this.buttonHit);
		
		//remember that we've shown the help at least once
		PlayerPrefs.SetInt("firstTime", 0);
		
		//hide the help label and the labels accepting click
		this.helpContainer.SetActiveRecursively(false);
		
		//Show the game
		if (Data.startGameAfterwards)
			this.gameContainer.SetActiveRecursively(true);
		//Or show the menu
		else 
			this.menuContainer.SetActiveRecursively(true);		
	}
}
