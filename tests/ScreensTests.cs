/*
 * Drives the game through the Play harness: each test builds a Play from command-line style
 * options, feeds it scripted input (clicks and presses at screen fractions, axis values, keys,
 * frame counts) and checks the text dump that "show" returns. The dump lists the active screen,
 * pictures, texts, sounds, saved prefs and social calls. InRound, GameOver and PastFortySeconds
 * share the route into a round and out of it, so several tests reach the game-over, demo or
 * controller screens the same way. State carries across Run calls within one Play, and some tests
 * also change static state (Options, Data, Application, Social) between steps.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>Menu, help, options, game over, the build variants and the controller screen.</summary>
public class ScreensTests {
	// From the menu straight into a round (the help already seen), moving forward for the given frames.
	static Play InRound(int frames, params string[] args) {
		// Setting firstTime to 0 marks the help as already seen, so the click on Play at (0.6,
		// 0.5) opens the round directly instead of the help screen.
		var play = new Play(args);
		PlayerPrefs.SetInt("firstTime", 0);
		// The forward axis stays held for the given frames, so the round and its score run for
		// that long; InRound(90) is what later yields the 1.45 high score.
		play.Run("click 0.6 0.5", "axis Vertical 1", "frames " + frames);
		return play;
	}

	// Ends the running round through the game's own call and lets main switch screens.
	static string GameOver(Play play, string reason) {
		// The round is ended directly rather than by play; releasing the forward axis and running
		// two frames lets main switch to the game-over screen, which the dump names "credits".
		play.round.setGameOver(reason);
		return play.Run("axis Vertical 0", "frames 2", "show");
	}

	// Lets the round run past the 40 s limit of the demo and press builds.
	static string PastFortySeconds(Play play) {
		// The survival time is put 0.05 s short of the 40 s limit, so six frames carry it past the
		// limit without a long run.
		play.round.gameModes.surviveTime = 39.95f;
		return play.Run("frames 6", "show");
	}

	[Fact]
	public void MenuHighlightsOnPressAndActsOnRelease() {
		// A fresh Play starts on the menu with no prefs, so the help has not been seen yet.
		var play = new Play();
		Assert.Contains("picture: normal title", play.Show());
		// A click away from every button leaves the menu active and plays no button sound.
		string miss = play.Run("click 0.1 0.3", "show");
		Assert.Contains("active: menu", miss);
		Assert.DoesNotContain("sounds", miss);
		// Pressing on the Help button only highlights it; the screen changes on release.
		Assert.Contains("picture: Help highlight", play.Run("down 0.4 0.75", "show"));
		// Help opened from the menu's Help button shows the return label, whereas help reached
		// through Play shows the continue label.
		string help = play.Run("up 0.4 0.75", "frames 2", "show");
		Assert.Contains("picture: return label", help);
		Assert.DoesNotContain("highlight", help);
		// A click on the help screen goes back to the menu; (0.5, 0.05) later is the options
		// screen's back button.
		play.Run("click 0.5 0.5", "frames 2");
		Assert.Contains("picture: Options highlight", play.Run("down 0.5 0.65", "show"));
		Assert.Contains("active: options", play.Run("up 0.5 0.65", "frames 2", "show"));
		play.Run("click 0.5 0.05", "frames 2");
		// Help seen once: Play goes straight to the round.
		Assert.Contains("active: game", play.Run("click 0.6 0.5", "show"));
	}

	[Fact]
	public void MenuTitleFollowsBuildAndPlatform() {
		// The --demo option picks the demo title from the start.
		Assert.Contains("picture: demo title", new Play("--demo").Show());
		var play = new Play();
		// The platform changes after the menu is built, so the test leaves for options and returns
		// to make the menu choose its title again.
		Application.platform = RuntimePlatform.Android;
		string menu = play.Run("click 0.5 0.65", "click 0.5 0.05", "frames 1", "show");
		Assert.Contains("picture: presents title", menu);
		Assert.DoesNotContain("normal title", menu);
	}

	[Fact]
	public void TopStripOpensSignInUIOnlyWhenSignedIn() {
		var play = new Play();
		// The left and right ends of the top strip open the leaderboard and achievements while the
		// local user is signed in.
		Assert.Contains("social: leaderboard UI opened", play.Run("click 0.25 0.95", "show"));
		Assert.Contains("social: achievements UI opened", play.Run("click 0.75 0.95", "show"));
		// Signed out, both taps still play the button sound, but no social call is made.
		Social.localUser.authenticated = false;
		string shown = play.Run("click 0.25 0.95", "click 0.75 0.95", "show");
		Assert.Contains("sounds: button hit, button hit", shown);
		Assert.DoesNotContain("social", shown);
	}

	[Fact]
	public void HelpIgnoresAHeldJumpUntilReleased() {
		var play = new Play();
		// Jump is already held when Play is clicked; ten frames later the help still shows its
		// continue label, so a held jump does not skip it.
		string help = play.Run("axis Jump 1", "click 0.6 0.5", "frames 10", "show");
		Assert.Contains("picture: continue label", help);
		Assert.DoesNotContain("return label", help);
		// Only a release followed by a new press leaves the help, starting the round and saving
		// firstTime=0.
		string round = play.Run("axis Jump 0", "frames 1", "axis Jump 1", "frames 2", "show");
		Assert.Contains("active: game", round);
		Assert.Contains("saved: firstTime=0", round);
		play = new Play();
		// Help opened from the menu's Help button leads back to the menu on a click, not into a
		// round.
		play.Run("click 0.4 0.75", "frames 2");
		Assert.Contains("active: menu", play.Run("click 0.5 0.5", "frames 1", "show"));
	}

	[Fact]
	public void OptionsTapsSwitchAndStoreEachSetting() {
		// A dpi of 100 keeps the lefty flip row that phones and the demo hide.
		var play = new Play("--dpi", "100");
		Assert.Contains("picture: lefty flip off", play.Run("click 0.5 0.65", "frames 2", "show"));
		// Right column off, left column on; the extreme row is locked.
		string shown = play.Run("click 0.85 0.7", "click 0.85 0.78", "click 0.7 0.6", "click 0.7 0.5", "click 0.8 0.3", "click 0.7 0.2", "show");
		foreach (string s in new[] { "music off", "sound off", "low quality on", "lefty flip on", "hard selected" })
			Assert.Contains("picture: " + s, shown);
		// Each tap stores its setting at once, so the saved line lists every option changed above.
		Assert.Contains("saved: options-music=0, options-sound=0, options-lowres=1, options-leftyFlip=1, options-difficulty=hard", shown);
		Assert.Contains("text extreme locked", shown);
		// With extreme mode locked, its tap stores nothing after the saved line.
		Assert.DoesNotContain("extreme", shown.Substring(shown.IndexOf("saved")));
		Options.unlockExtremeMode();
		// The options screen is left and entered again so the unlocked extreme row is drawn.
		shown = play.Run("click 0.5 0.05", "frames 1", "click 0.5 0.65", "frames 2", "click 0.7 0.2", "show");
		Assert.Contains("picture: extreme on", shown);
		Assert.Contains("text extreme label", shown);
		Assert.DoesNotContain("extreme locked", shown);
		// Escape on the menu requests quit, and Run's output then holds only that line.
		Assert.Equal("quit requested\n", play.Run("key Escape", "frames 5").Replace("\r", ""));
		Assert.True(Application.quitRequested);
	}

	[Fact]
	public void SettingsAndScoresSurviveARestartInThePrefsFile() {
		// A random temp file keeps these prefs apart from other tests and from earlier runs.
		string file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
		var play = new Play("--prefs", file);
		// Options: hard difficulty at (0.8, 0.3) and music off at (0.85, 0.7), then back to the
		// menu.
		play.Run("click 0.5 0.65", "frames 2", "click 0.8 0.3", "click 0.85 0.7", "click 0.5 0.05", "frames 2");
		// The first Play still passes through the help, whose click starts the round; 300 frames
		// of forward input end with a new high score.
		string first = play.Run("click 0.6 0.5", "frames 2", "click 0.5 0.5", "frames 2", "axis Vertical 1", "frames 300", "show");
		string score = Regex.Match(first, "new high score: ([0-9.]+)").Groups[1].Value;
		Assert.NotEmpty(score);
		// A second Play on the same file stands for a restart of the game.
		play = new Play("--prefs", file);
		string options = play.Run("click 0.5 0.65", "frames 2", "show");
		Assert.Contains("picture: hard selected", options);
		Assert.Contains("picture: music off", options);
		Assert.Contains("active: game", play.Run("click 0.5 0.05", "frames 2", "click 0.6 0.5", "show"));
		// The next round on hard shows the stored score as the high score, so the score was kept
		// per difficulty through the file.
		Assert.Contains("text high score: high score   " + score, play.Run("axis Vertical 1", "frames 300", "show"));
		File.Delete(file);
	}

	[Fact]
	public void OptionsOnPhonesAndInTheDemoHideTheirRows() {
		var play = new Play("--demo");
		// In the demo a tap on the left of the difficulty row leaves normal selected, the extreme
		// row asks for the full game and no flip row is drawn.
		string shown = play.Run("click 0.5 0.65", "frames 2", "click 0.2 0.3", "show");
		Assert.Contains("text extreme locked: Buy the full game", shown);
		Assert.Contains("picture: normal selected", shown);
		Assert.DoesNotContain("flip", shown);
	}

	[Fact]
	public void OptionsAreReadBackByStart() {
		var play = new Play("--dpi", "100");
		Options.unlockExtremeMode();
		play.Run("click 0.5 0.65", "frames 2", "click 0.85 0.7", "click 0.85 0.78", "click 0.7 0.6", "click 0.7 0.5", "click 0.2 0.3", "click 0.7 0.2");
		// Music is switched back on through the setter after being tapped off, so Start must read
		// the stored 1.
		Options.setMusic(1);
		// A fresh start: the settings forgotten, PlayerPrefs kept, Options.Start run again.
		foreach (var f in typeof(Options).GetFields(BindingFlags.Static | BindingFlags.NonPublic))
			f.SetValue(null, f.FieldType.IsValueType ? System.Activator.CreateInstance(f.FieldType) : null);
		// The live Options component's Start runs again and must restore each value from
		// PlayerPrefs.
		Engine.Live().Select(g => g.GetComponent<Options>()).First(o => o != null).Start();
		Assert.Equal(new object[] { 1, 0, Difficulty.easy, true, true, true },
			new object[] { Options.getMusic(), Options.getSound(), Options.getDifficulty(), Options.isLowRes(), Options.isExtreme(), Options.isLeftyFlip() });
		Assert.Contains("picture: music on", play.Run("click 0.5 0.05", "frames 1", "click 0.5 0.65", "frames 2", "show"));
	}

	[Fact]
	public void HighScoreIsKeptPerDifficultyAndExtreme() {
		var play = new Play();
		// One frame is run before the social object is read from the host's globals.
		play.Run("frames 1");
		var social = play.host.globals.social;
		// reportHighScore returns true only for a score above the kept one; an equal or lower
		// score returns false.
		Assert.True(social.reportHighScore(Difficulty.normal, false, 10));
		Assert.False(social.reportHighScore(Difficulty.normal, false, 10));
		Assert.False(social.reportHighScore(Difficulty.normal, false, 5));
		// The extreme flag and each difficulty keep separate slots, so 5 is new for normal extreme
		// and 3 for hard.
		Assert.True(social.reportHighScore(Difficulty.normal, true, 5));
		Assert.True(social.reportHighScore(Difficulty.hard, false, 3));
		Assert.Equal(new[] { 0f, 10f, 5f, 3f }, new[] { social.getHighScore(Difficulty.easy, false),
			social.getHighScore(Difficulty.normal, false), social.getHighScore(Difficulty.normal, true), social.getHighScore(Difficulty.hard, false) });
		// An unknown difficulty name maps to normal.
		Assert.Equal(Difficulty.normal, AchievementManager.fromDifficultyName("nightmare"));
		// Reported scores reach the leaderboards multiplied by 100: 10 becomes 1000, 5 becomes
		// 500, 3 becomes 300.
		Assert.Contains("social: score 1000 to highscore-normal, score 500 to highscore-normal-extreme, score 300 to highscore-hard", play.Show());
	}

	[Fact]
	public void GameOverShowsScoreOrNewHighScoreReasonAndTip() {
		var play = InRound(90);
		string over = GameOver(play, "a Commando got to you!");
		// A first round has no earlier high score, so 1.45 shows as a new high score with the
		// reason and the first tip.
		Assert.Contains("text new high score: 1.45", over);
		Assert.Contains("text reason: a Commando got to you!", over);
		Assert.Contains("text tip: Jump over commandos.", over);
		Assert.DoesNotContain("your score", over);
		// The draw count rising over one frame shows the high-score particles being drawn.
		int drawn = Graphics.drawn;
		play.Run("frames 1");
		Assert.True(Graphics.drawn > drawn, "high-score particles");
		// A click starts a new round; a shorter one shows the kept high score and the second tip.
		play.Run("click 0.5 0.5", "axis Vertical 1", "frames 30");
		// A 30-frame round scores below 1.45, so the kept high score shows along with the second
		// tip, and no particles are drawn.
		over = GameOver(play, "You fell into the void!");
		Assert.Contains("text high score: high score   1.45", over);
		Assert.Contains("text tip: Every 5 seconds", over);
		Assert.DoesNotContain("new high score!", over);
		drawn = Graphics.drawn;
		play.Run("frames 1");
		Assert.Equal(drawn, Graphics.drawn);
		// A click at (0.75, 0.2) on the game-over screen returns to the menu.
		Assert.Contains("active: menu", play.Run("click 0.75 0.2", "show"));
	}

	[Fact]
	public void GameOverWithTheMouseHeldWaitsForTheNextClick() {
		var play = InRound(90);
		play.round.setGameOver("you hit a Cuboid!");
		// A press and release in the same step as the switch to game over is not taken as a click;
		// the screen waits for the next one.
		Assert.Contains("active: credits", play.Run("down 0.5 0.5", "up 0.5 0.5", "frames 1", "show"));
		Assert.Contains("active: game", play.Run("click 0.5 0.5", "show"));
	}

	[Fact]
	public void DemoEndsAtFortySecondsOnTheDemoScreen() {
		var play = InRound(30, "--demo");
		Assert.Contains("active: demo", PastFortySeconds(play));
		// On the demo screen a click in the middle does nothing and the bottom-right button opens
		// the store page.
		string shown = play.Run("click 0.5 0.5", "click 0.75 0.05", "show");
		Assert.Contains("active: demo", shown);
		Assert.Contains("opened: http://www.itunes.com/evodash", shown);
		// The bottom-left button leads to the game-over screen with the demo's reason.
		shown = play.Run("click 0.25 0.05", "show");
		Assert.Contains("active: credits", shown);
		Assert.Contains("text reason: end of free version", shown);
	}

	[Fact]
	public void PressEndsAtFortySecondsAndTradeFairGoesThroughHelp() {
		// The press build ends at 40 s with its own reason.
		Assert.Contains("text reason: Press preview is over!", PastFortySeconds(InRound(30, "--press")));
		var play = InRound(30, "--tradefair");
		GameOver(play, "you hit a Cuboid!");
		// In the trade-fair build the click after game over passes through the help, with its
		// continue label, before the next round.
		Assert.Contains("picture: continue label", play.Run("click 0.5 0.5", "frames 1", "show"));
		Assert.Contains("active: game", play.Run("click 0.5 0.5", "show"));
	}

	[Fact]
	public void ControllerSlidersStartFromDataAndPlayStoresThem() {
		// The --controller build leads from game over to the controller screen, whose three
		// sliders start at 0.50.
		var play = InRound(30, "--controller");
		GameOver(play, "you hit a Cuboid!");
		string shown = play.Run("click 0.5 0.5", "frames 1", "show");
		Assert.Contains("active: controller", shown);
		Assert.Equal(3, shown.Split('\n').Count(l => l.StartsWith("toolkit: UISlider") && l.EndsWith("value 0.50")));
		// The first two sliders to their right end, the last to its left end; a click above the strip does nothing.
		play.Run("down 0.45 0.68", "down 0.6 0.68", "up 0.6 0.68", "down 0.45 0.48", "up 0.6 0.48",
			"down 0.45 0.28", "down 0.3 0.28", "up 0.3 0.28", "click 0.5 0.3");
		Assert.Contains("active: controller", play.Show());
		Assert.Contains("active: game", play.Run("click 0.5 0.1", "show"));
		// The first two sliders at their right ends give 10 and 1.5, and the last at its left end
		// gives 0.2.
		Assert.Equal(new[] { 10f, 1.5f, 0.2f }, new[] { Data.spawnManagerMultiplier, Data.speedMultiplier, Data.evolutionSpeedMultiplier });
		play.Run("axis Vertical 1", "frames 30");
		GameOver(play, "you hit a Cuboid!");
		shown = play.Run("click 0.5 0.5", "frames 1", "show");
		// Back on the controller screen the sliders show the stored positions, 1.00, 1.00 and
		// 0.00.
		Assert.Equal(new[] { "1.00", "1.00", "0.00" }, shown.Split('\n').Where(l => l.StartsWith("toolkit: UISlider")).Select(l => l.Substring(l.Length - 4)));
	}
}
