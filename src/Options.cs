/*
 * Keeps the player's settings in static fields backed by PlayerPrefs, and adds screen-size helpers
 * based on Screen.dpi. Start loads every stored value into the statics. Until an Options component
 * has run Start, the getters return the field defaults (0, false or the enum default) and not the
 * stored choices. Each setter updates its field and writes the matching key in the same call, so
 * memory and PlayerPrefs stay in step. Update lets Escape quit the application from any scene that
 * holds this component.
 */
using UnityEngine;
using System;

[System.Serializable]
public class Options : MonoBehaviour {
	[System.NonSerialized]
	private static int music;
	[System.NonSerialized]
	private static int sound;
	[System.NonSerialized]
	private static Difficulty difficulty;
	[System.NonSerialized]
	private static bool lowRes;
	[System.NonSerialized]
	private static bool veryLowRes;
	[System.NonSerialized]
	private static bool extreme;
	[System.NonSerialized]
	private static bool leftyFlip;
	
	public virtual void Start() {
		music = PlayerPrefs.GetInt("options-music", 1);
		sound = PlayerPrefs.GetInt("options-sound", 1);
		// Difficulty is stored as a name string and converted both ways through
		// AchievementManager. A missing key falls back to "normal".
		difficulty = AchievementManager.fromDifficultyName(PlayerPrefs.GetString("options-difficulty", "normal"));
		lowRes = PlayerPrefs.GetInt("options-lowres", 0) == 1;
		extreme = PlayerPrefs.GetInt("options-extreme", 0) == 1;
		leftyFlip = PlayerPrefs.GetInt("options-leftyFlip", 0) == 1;
		
		// For some reason android, at least for the nexus one,
		// use to apparently do a bad job on anti-aliasing, looks terrible, etc.
		veryLowRes = false;
		// veryLowRes is never written to PlayerPrefs and is worked out again on each Start. It is
		// a plain substring test, so any operating-system string that contains "2.1" or "2.2"
		// anywhere turns it on.
		String os = SystemInfo.operatingSystem;
		
		if ( os.Contains("2.1") || os.Contains("2.2") )
			veryLowRes = true;
	}
	
	public virtual void Update () {
		if ( Input.GetKeyDown(KeyCode.Escape) )
			Application.Quit();
	}

	/// <summary>
	/// Music and sound are stored as ints. hasMusic and hasSound treat only the exact value 1 as
	/// on, so any other value written here counts as off.
	/// </summary>
	public static void setMusic(int music) {
		Options.music = music;
		PlayerPrefs.SetInt("options-music", Options.music);
	}
	
	public static void setSound(int sound) {
		Options.sound = sound;
		PlayerPrefs.SetInt("options-sound", Options.sound);
	}

	public static void setDifficulty(Difficulty difficulty) {
		Options.difficulty = difficulty;
		PlayerPrefs.SetString("options-difficulty", AchievementManager.toDifficultyName(Options.difficulty));
	}
	
	public static void setExtreme(bool extreme) {
		Options.extreme = extreme;
		PlayerPrefs.SetInt("options-extreme", (Options.extreme) ? 1 : 0);
	}

	public static void setLeftyFlip(bool flip) {
		leftyFlip = flip;
		PlayerPrefs.SetInt("options-leftyFlip", (leftyFlip) ? 1 : 0);
	}
	
	public static int getMusic() {
		return music;
	}
	
	public static int getSound() {
		return sound;
	}
	
	public static bool hasMusic() {
		return music == 1;
	}
	
	public static bool hasSound() {
		return sound == 1;
	}
	
	public static Difficulty getDifficulty() {
		return difficulty;
	}
	
	public static bool isExtreme() {
		return extreme;
	}
	
	/// <summary>
	/// A nonzero dpi counts as mobile. isPhone and getGUIScale use the same zero-dpi test.
	/// </summary>
	public static bool isMobile() {
		return Screen.dpi != 0;
	}
	
	public static bool isLowRes() {
		return lowRes;
	}
	
	public static void setLowRes(bool value) {
		lowRes = value;
		
		PlayerPrefs.SetInt("options-lowres", (lowRes) ? 1 : 0);
	}
	
	/// <summary>
	/// Transparency is simply the inverse of the low-res flag.
	/// </summary>
	public static bool isTransparency() {
		// Has to be done this way, I think due to Javascript weirdness with bools, booleans
		return (isLowRes()) ? false : true;
	}
	
	/// <summary>
	/// The unlock flag has its own key, apart from the extreme setting, and no code here ever
	/// clears it once it is set.
	/// </summary>
	public static bool isExtremeModeUnlocked() {
		return 1 == PlayerPrefs.GetInt("extreme-unlocked", 0);
	}
	
	public static void unlockExtremeMode() {
		PlayerPrefs.SetInt("extreme-unlocked", 1);
	}
	
	public static bool isPhone() {
		// A zero dpi returns true before the division below would divide by zero.
		if ( Screen.dpi == 0 )
			return true;
		
		float dpi = Screen.dpi;
		float pixels = Screen.currentResolution.width;
		// Pixels divided by dpi gives inches, and multiplying by 2.54 gives centimetres. For
		// example, 480 px at 240 dpi is 2 in, or 5.08 cm, which is under 8, so the device counts
		// as a phone.
		float screenInInches = (pixels / dpi) * 2.54f;
		
		// Test for a phone, one with a screen less than 8cm wide
		return (screenInInches < 8);
	}
	
	public static bool hasParticles() {
		// This returns false only when lowRes and veryLowRes are both set.
		return (!isLowRes() || !veryLowRes);
	}
	
	public static bool isLeftyFlip() {
		return leftyFlip;
	}
	
	public static float getGUIScale() {
		if ( Screen.dpi == 0 )
			return 1f;
		else {
			// For example, 254 dpi gives 1.5 and 127 dpi gives 0.75. Zero dpi falls back to 1.
			return 1.5f * Screen.dpi / 254f;
		}
	}
	
	public static float getArrowPosition(float width) {
		// On non-phones the arrow sits 50 px from the left. In lefty mode it sits 50 px plus half
		// its width from the right edge, so with a 1280 px resolution and width 200 that is 1130.
		// Phones always get 160.
		if ( !isPhone() )
			return (isLeftyFlip()) ? Screen.currentResolution.width - 50 - width / 2 : 50;
		else
			return 160;
	}
}
