/*
 * Handles taps on the demo screen: a tap in the bottom tenth of the viewport shows the credits if
 * it is on the left half, or opens an external page if it is on the right half.
 */
using UnityEngine;

[System.Serializable]
public class Demo : MonoBehaviour {
	public Camera cam;
	public GameObject creditsContainer, demoContainer;


	public virtual void Update () {
		//On mouse down, check the tapped region
		if (Input.GetMouseButtonDown(0)) {
			var mousePos = Input.mousePosition;
			this.processMouseDown(mousePos);
		}

	}
	
	
	
	public virtual void processMouseDown (Vector2 pos) {
		// Viewport coordinates run from 0 to 1, so the tap regions do not depend on screen
		// resolution.
		pos = this.cam.ScreenToViewportPoint(pos);
		
		if (pos.x >= 0f &&
		    pos.x <  0.5f &&
			pos.y <  0.1f) {
			this.demoContainer.SetActiveRecursively(false);
			this.creditsContainer.SetActiveRecursively(true);
		}
		
			   
		if (pos.x >= 0.5f &&
		    pos.x <  1.0f &&
			pos.y <  0.1f) {
			Application.OpenURL("http://www.itunes.com/evodash");
		}	

	}
}
