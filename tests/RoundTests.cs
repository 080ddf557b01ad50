/*
 * Plays whole rounds through the host's command lines (clicks at screen fractions, held axes and
 * runs of frames) and checks the text printed by show, the saved and reported lines, and the
 * game's objects. Round builds a fresh Play and clicks into a round, optionally after commands
 * such as option clicks run on the menu first; Standing also rolls the ball up the first platform
 * and stops it. Until steps one frame at a time with a cap, Count counts drawables of a type
 * including the world's newDrawables, NextLevel makes the mode generator end the level, and
 * Circles gathers the live BackgroundCircle components.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>The round, its evolution, platforms, jumping, damage, extreme, low res, camera and background.</summary>
public class RoundTests {
	// Menu, Play, the help's click: a round, the player not yet moving.
	static Play Round(params string[] before) {
		var play = new Play();
		// Commands in before run on the menu, ahead of the clicks that start the round, so option
		// changes apply to this round.
		play.Run(before);
		play.Run("click 0.6 0.5", "frames 2", "click 0.5 0.5", "frames 2");
		return play;
	}

	// Moves the player 60 up the first platform, out of the no-jump circle, and stops it there.
	static Play Standing(params string[] before) {
		var play = Round(before);
		play.Run("axis Vertical 1", "frames 15", "axis Vertical 0");
		return play;
	}

	static void Until(Play play, Func<bool> done, int frames = 600) {
		for (int i = 0; i < frames && !done(); i++) play.Run("frames 1");
		// Returns nothing, unlike the enemy tests' helper; it only fails when the cap passes
		// first.
		Assert.True(done());
	}

	static int Count<T>(Play play) {
		var world = play.round.world;
		// newDrawables is counted as well, so objects that are not yet in drawables also count.
		return world.drawables.Cast<object>().Concat(world.newDrawables.Cast<object>()).OfType<T>().Count();
	}

	// Ends the level on the next beat through the mode generator, as its sixth pick would.
	static string NextLevel(Play play) {
		play.round.gameModes.nModesLeft = 0;
		play.round.gameModes.newModeTimer = 0;
		// The 40 frames give the generator its beat; the returned show text carries the level-up
		// lines, saves and social reports.
		return play.Run("frames 40", "show");
	}

	static BackgroundCircle[] Circles() {
		// Engine.Live lists the live objects; only those that have a BackgroundCircle are kept.
		return Engine.Live().Select(o => o.GetComponent<BackgroundCircle>()).Where(c => c != null).ToArray();
	}

	[Fact]
	public void RoundWaitsForTheArrowsThenStartsTheSoundtrackAndTimer() {
		var play = Round();
		string still = play.Run("frames 60", "show");
		// With no input for 60 frames the clock stays at zero, nothing has spawned beyond the
		// first cell and all three hearts are full.
		Assert.Contains("round: time 0.00 s, level 1, modes: \n", still.Replace("\r", ""));
		Assert.Contains("drawables: 1 Cancer", still);
		Assert.Equal(3, Regex.Matches(still, "UIProgressBar \"heart_full.png\".* value 1.00").Count);
		Assert.DoesNotContain("soundtrack", still);

		string moved = play.Run("axis Horizontal 1", "frames 30", "show");
		// 30 frames with Horizontal 1 reach x 120, so normal speed is 4 a frame.
		Assert.Contains("player: at (120.0, 0.0, 0.0), health 3, moving", moved);
		Assert.Contains("sounds: soundtrack", moved);
		// The timer digits, read left to right, give the time in hundredths.
		string timer = string.Concat(Regex.Matches(moved, "UITextInstance \"([0-9.]*)\" at \\((\\d+), 5\\)")
			.Cast<Match>().OrderBy(m => int.Parse(m.Groups[2].Value)).Select(m => m.Groups[1].Value));
		Assert.Matches(@"^\d+\.\d\d$", timer);
		// The shown time may trail the game's time by up to 0.05 but never run ahead of it.
		Assert.InRange(play.round.getSurviveTime() - float.Parse(timer, CultureInfo.InvariantCulture), 0, 0.05f);
		// A speed boost makes the ball 1.25 times as fast, a mega speed boost 1.35 times.
		var modes = play.round.gameModes;
		// Forcing hasTempMode and swapping currentTempMode applies a boost without the generator.
		modes.hasTempMode = true;
		play.Run("axis Horizontal -1");
		foreach (var (boost, distance) in new[] { ("speedboost", 50f), ("megaspeedboost", 54f) }) {
			modes.currentTempMode = modes.modes.First(m => m.name == boost);
			float x = play.round.player.loc.x;
			play.Run("frames 10");
			// At 4 a frame, 10 frames cover 40; 50 is 1.25 times that and 54 is 1.35 times. The
			// ball moves towards -x, hence start minus end.
			Assert.Equal(distance, x - play.round.player.loc.x, 2);
		}
	}

	[Fact]
	public void MusicOffRoundStartsSilent() {
		// Options, music off, back to the menu, then a round.
		var play = Round("click 0.6 0.65", "frames 2", "click 0.85 0.68", "frames 1", "click 0.5 0.05", "frames 2");
		string moved = play.Run("axis Vertical 1", "frames 30", "show");
		// The clock still starts when the ball moves; only the soundtrack is missing.
		Assert.Contains("round: time 0.4", moved);
		Assert.DoesNotContain("soundtrack", moved);
	}

	[Fact]
	public void EvolutionLaunchesJumpThenShieldOnTheBeatAndLevelsUp() {
		var play = Standing();
		Until(play, () => play.round.hasMode("jump"));
		string jump = play.Run("show");
		Assert.Contains("modes: jump\n", jump.Replace("\r", ""));
		Assert.Contains("\"Tap anywhere / to jump!\"", jump);
		Assert.Equal(2, Regex.Matches(jump, "UISprite \"line.png\"").Count);
		Assert.Contains("bodyEvolutionSound", jump);
		float first = play.round.getSurviveTime();
		float beat = play.round.getRythmTime();
		// A mode starts on the beat: the survive time is within 0.02 of a whole number of beats.
		Assert.InRange(first % beat, 0, 0.02f);

		Until(play, () => play.round.hasMode("shield"));
		string shield = play.Run("show");
		Assert.Contains("\"Avoid / the cuboids!\"", shield);
		Assert.Contains("cuboidEvolutionSound", shield);
		// Shield follows jump about five seconds later.
		Assert.InRange(play.round.getSurviveTime() - first, 4.9f, 5.1f);

		string level = NextLevel(play);
		Assert.Contains("level 2", level);
		// No damage was taken, so all three level 1 achievements are reported at once.
		Assert.Contains("achievement level_1 100, achievement level_1_nodamage 100, achievement level_1_flawless 100", level);
		Assert.Contains("levelUpSound", level);
		Assert.True(play.round.isSafeZone());
		Assert.Equal(9, play.round.getCancerMesh().vertices.Length); // 8 sides and the centre
		// The new level opens with a safe zone, an eight-sided platform mesh and a new initial
		// cell at z 750 or more.
		Assert.Contains(play.round.world.drawables.Cast<object>().OfType<Cancer>(), c => c.loc.z >= 750 && c.initialCancer);
		Assert.Contains(Engine.Live(), o => o.name == "Level\n2");
	}

	[Fact]
	public void SixPicksMakeALevelWithTheBossLastAndFlyByLevelTwo() {
		var play = Round();
		var modes = play.round.gameModes;
		var picks = new System.Collections.Generic.List<string>();
		var levels = new System.Collections.Generic.List<int>();
		for (int i = 0; i < 2000 && picks.Count < 7; i++) {
			int left = modes.nModesLeft;
			var permanent = modes.currentPermanentModes.Keys.Cast<string>().ToList();
			// The generator is driven directly in 0.05 s steps, up to 2000 of them, without
			// frames.
			modes.update(0.05f, true);
			// Only a drop of exactly one in nModesLeft counts as a pick; any other change is
			// skipped.
			if (modes.nModesLeft != left - 1) continue;
			// A temporary pick is read from currentTempMode, a permanent one as the single key
			// that was not there before.
			picks.Add(modes.hasTempMode ? modes.currentTempMode.name : modes.currentPermanentModes.Keys.Cast<string>().Except(permanent).Single());
			levels.Add(modes.getLevel());
		}
		Assert.Equal(new[] { "jump", "shield" }, picks.Take(2));
		Assert.Equal("boss", picks[5]);
		// Six picks per level: the seventh pick already belongs to level 2.
		Assert.Equal(new[] { 1, 1, 1, 1, 1, 1, 2 }, levels);
		// From level 2 only fly may be picked until the player has it.
		Assert.Contains("fly", picks);
	}

	[Fact]
	public void PlatformsGrowAheadOnTheBeatDieWhenLeftAndTheVoidEndsTheRound() {
		// Vertical is set before the round starts, so the ball rolls as soon as the round begins.
		var play = Round("axis Vertical 1");
		play.Run("frames 30");
		var cells = play.round.world.drawables.Cast<object>().OfType<Cancer>().ToList();
		// By drawables order the first cell comes ahead of the child grown from it.
		Cancer first = cells[0], child = cells[1];
		// The child lies ahead in y and is still smaller than its target radius.
		Assert.True(child.loc.y > first.loc.y && child.radius < child.targetRadius);
		float grown = child.radius;
		play.Run("frames 5");
		Assert.True(child.radius > grown);
		Assert.False(first.isDying());
		// The player passes over the child, and the first cell, left behind, sinks.
		play.Run("frames 25");
		Assert.True(first.isDying() && !child.isDying());
		// Sunk more than 2200 below the ball, it goes back to the pool.
		first.loc.z = play.round.player.loc.z + 2199;
		play.Run("frames 1");
		// The pool holds the cell's GameObject.
		Assert.Contains(first.gameObject, Cancer.freeCancers);
		Assert.Equal("moving", play.round.player.state.ToString());
		Assert.True(child.isCollision(play.round.player.loc));
		// Off the side of the platforms: into the void.
		string end = play.Run("axis Vertical 0", "axis Horizontal 1", "frames 200", "show");
		Assert.Contains("text reason: You fell into the void!", end);
		Assert.Contains("fall", end);
	}

	[Fact]
	public void JumpLiftsAndLandsFlyKeepsRisingWhileHeld() {
		var play = Standing();
		// Jump before the jump mode does nothing.
		play.Run("axis Jump 1", "frames 20");
		// Without the jump mode a held Jump leaves the height at zero.
		Assert.Equal(0, play.round.player.currentHeight);
		play.Run("axis Jump 0");
		Until(play, () => play.round.hasMode("jump"));
		var player = play.round.player;
		float top = 0;
		play.Run("axis Jump 1", "frames 1");
		Assert.Equal("jumping", player.state.ToString());
		// The peak height is tracked every frame until the ball starts to fall.
		Until(play, () => { top = Math.Max(top, player.currentHeight); return player.state == Movement.falling; });
		play.Run("axis Jump 0");
		// Particles are counted before landing; the landing must add at least 40 and start a
		// screen shake.
		int particles = Count<SquareParticle>(play);
		Until(play, () => player.state == Movement.moving);
		// A plain jump peaks between 150 and 160.
		Assert.InRange(top, 150, 160);
		Assert.True(play.round.shakeTimer > 0);
		Assert.True(Count<SquareParticle>(play) >= particles + 40);
		// The sounds line lists the clips in order.
		Assert.Contains("bodyEvolutionSound, jump, land", play.Run("show"));

		// Level 2 brings fly; after its safe zone, a held Jump rises to 275.
		Until(play, () => play.round.hasMode("shield"));
		NextLevel(play);
		// With the timer at zero the next pick comes at once; at level 2 that is fly.
		play.round.gameModes.newModeTimer = 0;
		Until(play, () => play.round.hasMode("fly") && player.state == Movement.moving, 300);
		top = 0;
		play.Run("axis Jump 1");
		Until(play, () => { top = Math.Max(top, player.currentHeight); return player.state == Movement.falling; });
		// A held Jump in fly mode peaks between 275 and 283.
		Assert.InRange(top, 275, 283);
		Assert.Contains("land, fly", play.Run("show"));
	}

	[Fact]
	public void HitsCostHeartsThatRefillAndTheThirdEndsTheRound() {
		var play = Standing();
		var player = play.round.player;
		// The trace material is kept so its colour can be checked as health changes.
		var trace = play.host.globals.playerTraceMaterial;
		player.damage(0.5f, "you hit a Cuboid!");
		string hit = play.Run("frames 1", "show");
		Assert.Contains("health 2", hit);
		// One heart is gone: two full hearts remain.
		Assert.Equal(2, Regex.Matches(hit, "UIProgressBar \"heart_full.png\".* value 1.00").Count);
		// At two hearts the trace and the flash turn orange; the trace keeps 0.5 alpha.
		Assert.Equal(new Color(0.8f, 0.47f, 0, 0.5f), trace.color);
		Assert.Equal(new Color(0.8f, 0.47f, 0), play.round.flashColor);
		Assert.True(play.round.flashTimer > 0);
		// The flash changes the background material's colour away from the round's own colour.
		Assert.NotEqual(play.round.getBackgroundColor(), play.host.globals.background.renderer.sharedMaterial.color);
		// The heart refills over 120 frames at normal speed.
		Assert.Contains("value 0.5", play.Run("frames 59", "show"));
		// 65 more frames make 125, past 120, so the heart is back and the trace is white again.
		Assert.Contains("health 3", play.Run("frames 65", "show"));
		Assert.Equal(new Color(1, 1, 1, 0.5f), trace.color);

		player.damage(0.5f, "a Commando got to you!");
		player.damage(0.5f, "a Commando got to you!");
		// Two quick hits leave one heart, and trace and flash turn red.
		Assert.Equal(new Color(0.8f, 0, 0, 0.5f), trace.color);
		Assert.Equal(new Color(0.8f, 0, 0), play.round.flashColor);
		player.damage(0.5f, "you hit a Torussian!");
		string over = play.Run("frames 2", "show");
		// The third hit ends the round on the credits screen with the last hit's reason.
		Assert.Contains("active: credits", over);
		Assert.Contains("text reason: you hit a Torussian!", over);
	}

	[Fact]
	public void NoDamageAchievementCountsEachLevelFlawlessTheWholeRound() {
		var play = Standing();
		play.round.player.damage(0.5f, "you hit a Cuboid!");
		string first = NextLevel(play);
		// The hit in level 1 loses level_1_nodamage and level_1_flawless.
		Assert.Contains("social: achievement level_1 100\n", first.Replace("\r", ""));
		string second = NextLevel(play);
		// Level 2 is clean and earns nodamage, but flawless stays lost for the whole round.
		Assert.Contains("social: achievement level_2 100, achievement level_2_nodamage 100\n", second.Replace("\r", ""));
	}

	[Fact]
	public void ExtremeUnlocksAfterLevelTwoOnHardThenStartsWithEveryModeAndBossGroups() {
		// On the options screen the locked extreme row does nothing; hard is picked.
		var play = new Play();
		string options = play.Run("click 0.6 0.65", "frames 2", "click 0.7 0.2", "frames 1", "click 0.8 0.3", "frames 1", "show");
		// The choice of hard is saved as an option.
		Assert.Contains("saved: options-difficulty=hard\n", options.Replace("\r", ""));
		// Back to the menu, Play, the help, and a short roll up.
		play.Run("click 0.5 0.05", "frames 2", "click 0.6 0.5", "frames 2", "click 0.5 0.5", "frames 2", "axis Vertical 1", "frames 15", "axis Vertical 0");
		Assert.DoesNotContain("extreme-unlocked", NextLevel(play));
		string level3 = NextLevel(play);
		// The unlock is saved only when level 2 ends, not level 1.
		Assert.True(level3.Contains("saved: extreme-unlocked=1"), level3);

		// Game over, back to the menu, extreme on, a new round.
		play.round.setGameOver("test");
		options = play.Run("frames 2", "click 0.75 0.2", "frames 2", "click 0.6 0.65", "frames 2", "click 0.7 0.2", "frames 1", "show");
		// The extreme switch is now on and saved.
		Assert.True(options.Contains("picture: extreme on") && options.Contains("options-extreme=1"), options);
		string round = play.Run("click 0.5 0.05", "frames 2", "click 0.6 0.5", "frames 2", "show");
		string all = string.Join(" ", play.round.gameModes.modes.Where(m => m.permanent).Select(m => m.name));
		// An extreme round starts with every permanent mode at once, listed in the modes' order.
		Assert.Contains("modes: " + all + "\n", round.Replace("\r", ""));
		var boss = play.round.gameModes.modes.Single(m => m.name == "boss");
		for (int i = 0; i < 3; i++) {
			int before = Count<Boss>(play);
			play.round.launchMode(boss);
			// Each boss launch adds two to four bosses.
			Assert.InRange(Count<Boss>(play) - before, 2, 4);
		}
	}

	[Fact]
	public void SlowFramesSwitchLowResOnAndTheNextRoundHasNoParticles() {
		var play = Standing();
		// After 90 slow frames the low-res option is saved, but this round keeps its background
		// particles.
		string slow = play.Run("frames 90 0.05", "show");
		Assert.Contains("options-lowres=1", slow);
		Assert.True(play.host.globals.backgroundParticles.active);
		// Game over, a click on the game-over screen starts the next round.
		play.round.setGameOver("test");
		play.Run("frames 2", "click 0.5 0.5", "frames 2", "axis Vertical 1", "frames 30");
		// The next round starts with the background particles off and spawns no square particles.
		Assert.False(play.host.globals.backgroundParticles.active);
		Assert.Equal(0, Count<SquareParticle>(play));
		Assert.True(play.host.main.logger); // already started: the logger stays
	}

	[Fact]
	public void LowQualityBeforeTheFirstStartRemovesTheLogger() {
		var play = new Play();
		play.Run("click 0.6 0.65", "frames 2", "click 0.7 0.6", "frames 1", "click 0.5 0.05", "frames 2");
		Assert.True(play.host.main.logger);
		play.Run("click 0.6 0.5", "frames 2", "click 0.5 0.5", "frames 2");
		// Low quality chosen before any round had started removes the logger once the first round
		// starts.
		Assert.False(play.host.main.logger);
		Assert.False(play.host.globals.backgroundParticles.active);
	}

	[Fact]
	public void CameraRotatesAndZoomsThenEasesBackAfterASecond() {
		var play = new Play();
		var cam = play.host.cam;
		var controller = cam.GetComponent<CameraController>();
		play.Run("frames 1");
		// rotateTo turns the camera to 30 degrees about x and raises it to 100; zoomIn narrows the
		// view to 30 degrees.
		controller.rotateTo(30, 100);
		controller.zoomIn();
		play.Run("frames 10");
		// After 10 frames the camera has turned 13 to 14 degrees; at 80 degrees a second that
		// means about 1/60 s a frame, as 80 × 10 / 60 ≈ 13.3.
		Assert.InRange(cam.transform.localEulerAngles.x, 13, 14); // 80 degrees a second
		play.Run("frames 20");
		// By frame 30 the 30 degrees are reached, which needs only about 23 frames at that rate.
		Assert.Equal(30, cam.transform.localEulerAngles.x, 2);
		Assert.Equal(100, cam.transform.localPosition.y, 2);
		Assert.Equal(30, cam.fieldOfView);
		play.Run("frames 35");
		// After 65 frames the view is back at 60 degrees.
		Assert.Equal(60, cam.fieldOfView);
		play.Run("frames 30");
		Assert.Equal(0, cam.transform.localEulerAngles.x, 2);
		Assert.Equal(0, cam.transform.localPosition.y, 2);
		// After about 95 frames the camera has eased back to its rest pose, 600 behind along z.
		Assert.Equal(-600, cam.transform.localPosition.z, 2);
	}

	[Fact]
	public void BackgroundCirclesDriftWithTheWindAndAreReplacedWhenTheyLeave() {
		var play = Standing();
		Assert.Contains("background circles: 20", play.Run("show"));
		var background = play.host.main.background;
		var circles = Circles();
		var start = circles.ToDictionary(c => c, c => c.transform.localPosition);
		play.Run("frames 30");
		foreach (var c in circles) {
			Vector3 moved = c.transform.localPosition - start[c];
			float off = Mathf.Atan2(moved.y, moved.x) - background.windDirection;
			// The drift angle minus the wind direction is wrapped into -π to π through Atan2 of
			// its sine and cosine, and must stay within 0.31 radians.
			Assert.InRange(Mathf.Abs(Mathf.Atan2(Mathf.Sin(off), Mathf.Cos(off))), 0, 0.31f);
		}
		// One circle leaves the square; a new one enters on its upwind edge.
		var leaving = circles[0];
		// Placed one past viewDistance along x, outside the square.
		leaving.loc = new Vector3(leaving.viewDistance + 1, 0, leaving.loc.z);
		play.Run("frames 2");
		// The circle that left is gone: it reads false as a bool, as a destroyed object does.
		Assert.False(leaving);
		var newcomer = Circles().Except(circles).Single();
		Assert.Equal(20, Circles().Length);
		Vector3 at = newcomer.loc;
		// The newcomer starts on the edge, within 3 of viewDistance from the centre.
		Assert.InRange(new Vector2(at.x, at.y).magnitude, newcomer.viewDistance - 3, newcomer.viewDistance);
		// Upwind: its position projected on its move direction is at most 3, so it starts on the
		// side it drifts away from.
		Assert.True(at.x * Mathf.Cos(newcomer.moveDirection) + at.y * Mathf.Sin(newcomer.moveDirection) <= 3);
		// The round's end clears them.
		play.round.setGameOver("test");
		play.Run("frames 2");
		// No circles remain after the game over.
		Assert.Empty(Circles());
	}
}
