using System;

/// <summary>
/// The options screen offers three difficulties, indexed easy 0, normal 1, hard 2. The upper-case
/// names are the ones the game rules use: MEDIUM is normal, and INSANE and EXTREME name the
/// hardest selectable difficulty.
/// </summary>
[System.Serializable]
public enum Difficulty {
	easy = 0,
	normal = 1,
	hard = 2,
	EASY = easy,
	NORMAL = normal,
	MEDIUM = normal,
	HARD = hard,
	INSANE = hard,
	EXTREME = hard,
}
