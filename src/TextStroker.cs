using System;
using UnityEngine;

[System.Serializable]
public class TextStroker : MonoBehaviour {

	/// <summary>
	/// The text color is changed and then set back before drawing, so the label uses the original
	/// color and multiplier has no visible effect.
	/// </summary>
	public static void stroke(float x, float y, float w, float h, string text, GUIStyle style, float multiplier){
		int originalSize = style.fontSize;
		
		Color originalColor = style.normal.textColor;
		
		Color newColor = new Color(originalColor.r * multiplier, originalColor.g * multiplier, originalColor.b * multiplier);
		style.normal.textColor = newColor;
		style.normal.textColor = originalColor;

		GUI.Label(new Rect(x, y, w, h), text, style);
	}
}
