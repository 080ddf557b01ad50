/*
 * Settings screen that turns the three Data multipliers into slider positions when shown. When the
 * bottom band of the screen is tapped, it writes the slider positions back and swaps this screen's
 * container for the game's. The sliders are built on the first Update after each enable and
 * destroyed on disable, so each visit starts from the current Data values.
 */
using System;

using UnityEngine;

[System.Serializable]
public class Controller : MonoBehaviour
{
	public GameObject controllerContainer;
	public GameObject gameContainer;

	public Camera cam;
	
	public UISlider nEnemies;
	public UISlider speed;
	public UISlider evolutionSpeed;
	public UIButton play;
	
	/// <summary>
	/// Set by OnEnable so that initGUI runs once, in the next Update, instead of inside OnEnable
	/// itself.
	/// </summary>
	public bool firstUpdate = false;
	
	public virtual void OnEnable () {
		
		firstUpdate = true;
	}
	
	public virtual void Update () {
		
		if(firstUpdate) {
			initGUI();
			firstUpdate = false;
		}
		
		if(Input.GetMouseButtonDown(0))
				processMouseDown(Input.mousePosition);
	}
	
	public virtual void initGUI () {
		
		nEnemies = UISlider.create("bol.png", "pijlen.png", 0, 0, UISliderLayout.HORIZONTAL, 2,true);
		nEnemies.positionFromCenter(-0.15f, 0f);
		nEnemies.scale = new Vector3(0.5f,0.5f,1f);
		
		// Piecewise mapping: the left half of the slider covers multipliers 0 to 1 and the right
		// half covers 1 to 10. For example, 5.5 gives InverseLerp 0.5, then 0.5/2+0.5 = 0.75;
		// processMouseDown inverts this.
		if(Data.spawnManagerMultiplier < 1f)
			nEnemies.value = Mathf.InverseLerp(0f, 1f, Data.spawnManagerMultiplier)/2.0f;
		else
			nEnemies.value = Mathf.InverseLerp(1f, 10f, Data.spawnManagerMultiplier)/2.0f+0.5f;
			
		
		speed = UISlider.create("bol.png", "pijlen.png", 0, 0, UISliderLayout.HORIZONTAL, 2,true);
		speed.positionFromCenter(0.05f, 0f);
		speed.scale = new Vector3(0.5f,0.5f,1f);
		
		// Linear over the whole slider: 0.5 sits at the left end, 1.5 at the right, and 1.0 in the
		// middle.
		speed.value = Mathf.InverseLerp(0.5f, 1.5f, Data.speedMultiplier);
		
		evolutionSpeed = UISlider.create("bol.png", "pijlen.png", 0, 0, UISliderLayout.HORIZONTAL, 2,true);
		evolutionSpeed.positionFromCenter(0.25f, 0f);
		evolutionSpeed.scale = new Vector3(0.5f,0.5f,1f);
		
		// Same split as for nEnemies, with 0.2 to 1 on the left half and 1 to 5 on the right.
		if(Data.evolutionSpeedMultiplier < 1f)
			evolutionSpeed.value = Mathf.InverseLerp(0.2f, 1.0f, Data.evolutionSpeedMultiplier)/2.0f;
		else
			evolutionSpeed.value = Mathf.InverseLerp(1f, 5f, Data.evolutionSpeedMultiplier)/2.0f+0.5f;
	}
	
	public virtual void processMouseDown (Vector2 pos) {
		
		pos = cam.ScreenToViewportPoint(pos);
		
		// Viewport y from 0 to 0.2 is the bottom fifth of the camera view, where the play button
		// sits.
		if( 0 <= pos.x && pos.x < 1f && 0 <= pos.y && pos.y <= 0.2f) { // bottom, play button
			
			// Inverse of initGUI's mapping: value 0.75 gives (0.75-0.5)*2 = 0.5, so Lerp(1, 10,
			// 0.5) = 5.5.
			if(nEnemies.value < 0.5f)
				Data.spawnManagerMultiplier = Mathf.Lerp(0f, 1f, nEnemies.value*2);
			else
				Data.spawnManagerMultiplier = Mathf.Lerp(1f, 10f, (nEnemies.value-0.5f)*2);
			
			Data.speedMultiplier = Mathf.Lerp(0.5f, 1.5f, speed.value);
			
			if(evolutionSpeed.value < 0.5f)
				Data.evolutionSpeedMultiplier = Mathf.Lerp(0.2f, 1f, evolutionSpeed.value*2);
			else
				Data.evolutionSpeedMultiplier = Mathf.Lerp(1f, 5f, (evolutionSpeed.value-0.5f)*2);
			
			
			// start game
			controllerContainer.SetActiveRecursively(false);
			gameContainer.SetActiveRecursively(true);
			
		}
	}
	
	/// <summary>
	/// The sliders are created again on every enable, so they are destroyed here to avoid piling
	/// up.
	/// </summary>
	public virtual void OnDisable () {
		
		nEnemies.destroy();
		speed.destroy();
		evolutionSpeed.destroy();
	}
}
