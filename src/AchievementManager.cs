using System;
using UnityEngine;

/// <summary>
/// Keeps the high scores per difficulty and extreme mode in PlayerPrefs and passes scores and
/// achievements on to the social service while the local user is signed in.
/// </summary>
[System.Serializable]
public class AchievementManager : MonoBehaviour {
	
	public virtual void Start() {
		Social.localUser.Authenticate(null);
	}
	
	public static Difficulty fromDifficultyName(string name) {
		if (name == "easy") return Difficulty.easy;
		if (name == "hard") return Difficulty.hard;
		return Difficulty.normal;
	}
	
	public static string toDifficultyName(Difficulty difficulty) {
		return difficulty == Difficulty.easy ? "easy" : (difficulty == Difficulty.hard ? "hard" : "normal");
	}
	
	public static string getBoardName(Difficulty difficulty, bool extreme) {
		return "highscore-" + toDifficultyName(difficulty) + (extreme ? "-extreme" : "");
	}
	
	public virtual float getHighScore(Difficulty difficulty, bool extreme) {
		return PlayerPrefs.GetFloat(getBoardName(difficulty, extreme), 0);
	}
	
	/// <summary>
	/// True when score beats the stored high score, which it then replaces.
	/// </summary>
	public virtual bool reportHighScore(Difficulty difficulty, bool extreme, float score) {
		if (score <= getHighScore(difficulty, extreme)) return false;
		PlayerPrefs.SetFloat(getBoardName(difficulty, extreme), score);
		// The boards count hundredths of a second.
		if (isLogged()) Social.ReportScore((long)Mathf.Round(score * 100), getBoardName(difficulty, extreme), null);
		return true;
	}
	
	public virtual void reportAchievement(string id) {
		if (isLogged()) Social.ReportProgress(id, 100, null);
	}
	
	public virtual bool isLogged() {
		return Social.localUser.authenticated;
	}
}
