using System;
using UnityEngine;

[System.Serializable]
public class TextStroker : MonoBehaviour {

	/// <summary>
	/// Draws the label with its text colour multiplied, then sets the style's colour back.
	/// </summary>
	public static void stroke(float x, float y, float w, float h, string text, GUIStyle style, float multiplier){
		Color originalColor = style.normal.textColor;
		
		Color newColor = new Color(originalColor.r * multiplier, originalColor.g * multiplier, originalColor.b * multiplier);
		style.normal.textColor = newColor;

		GUI.Label(new Rect(x, y, w, h), text, style);
		style.normal.textColor = originalColor;
	}
}
