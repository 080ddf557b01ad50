/*
 * On-screen debug log. log keeps the last 35 lines for OnGUI and every line for save. save writes
 * Assets/log.txt every 35th line and on destroy, but only in debug builds, for a non-mobile game
 * set through setGame.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

[System.Serializable]
public class Logger : MonoBehaviour
{
	public GUIStyle logLabel;
	
	private bool logEnabled = true;
	

	static UnityScript.Lang.Array lines = new UnityScript.Lang.Array();
	static List<string> allLines = new List<string>();
	static int lineCounter = 0;
	
	static Game game;
	
	public static void setGame (Game game)
	{
		Logger.game = game;
	}

	public static void log (string s) {
		
		lines.Push(s);
		allLines.Add(s);
		lineCounter++;
		
		// Writes the whole history each time, not only the new lines.
		if(lineCounter % 35 == 0) 
			save();
		
		if(lines.length > 35)
			lines.RemoveAt(0);
	}
	
	
	
	public virtual void OnGUI () {
		
		// Pressing L toggles the overlay.
		if(Event.current.type == EventType.KeyDown && Event.current.keyCode == KeyCode.L)
			logEnabled = !logEnabled;
		
		if(logEnabled) {
		int h = logLabel.fontSize;
		for(int i = 0; i < lines.length; i++) {
			
			string s = (string)lines[i];
			// Each line sits fontSize plus 4 pixels below the previous one.
			GUI.Label(new Rect(0, 10+i * (h+4), Screen.width, Screen.height), s, logLabel);
		}
		}
	}
	
	public virtual void OnDestroy () {
		// save log to file
		save();
	}
	
	public static void save () {
		
		if(!Debug.isDebugBuild)
			return;
		
		if(game == null || game.isMobile())
			return;
		
		StreamWriter writer = File.CreateText("Assets/log.txt");
		foreach(string s in allLines)
			writer.WriteLine(s);
		
		writer.Close();
	}	
}
