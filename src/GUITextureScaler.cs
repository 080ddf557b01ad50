/*
 * Rescales a GUITexture's pixel inset once at start, from the Data screen size to the camera's
 * actual pixel size, so its size and position keep the same fraction of the screen.
 */
using UnityEngine;

[System.Serializable]
public class GUITextureScaler : MonoBehaviour {
	public Camera mainCamera;

	public virtual void Start () {
		var realWidth = Data.screenWidth;
		var realHeight = Data.screenHeight;
		
		var currentWidth = this.mainCamera.pixelWidth;
		var currentHeight= this.mainCamera.pixelHeight;	
		
		// Adding 0.0f keeps the division in floating point; for example, a 480-wide layout on a
		// 960-pixel camera gives a ratio of 2, which doubles both width and x.
		var widthRatio = currentWidth / (realWidth + 0.0f);
		var heightRatio = currentHeight / (realHeight + 0.0f);
		
		var texture = (GUITexture)this.GetComponent(typeof(GUITexture));
		
		// pixelInset is a Rect struct, so each change is copied out, edited and assigned back.
		var width = texture.pixelInset.width * widthRatio;
		var inset = texture.pixelInset;
		inset.width = width;
		texture.pixelInset = inset;
		
		var height = texture.pixelInset.height * heightRatio;
		inset = texture.pixelInset;
		inset.height = height;
		texture.pixelInset = inset;
		
		var x = texture.pixelInset.x * widthRatio;
		inset = texture.pixelInset;
		inset.x = x;
		texture.pixelInset = inset;
		
		var y = texture.pixelInset.y * heightRatio;
		inset = texture.pixelInset;
		inset.y = y;
		texture.pixelInset = inset;
	}
}
