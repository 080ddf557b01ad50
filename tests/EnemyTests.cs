/*
 * Drives the enemy kinds through real rounds. Each test builds a fresh Play, clicks through menu
 * and help into a round (most of them via Round, which also rolls the ball up the first platform),
 * then spawns enemies directly, through a platform cell or through a game mode, and steps frames
 * until a condition holds. The helpers read the world's drawables by type, find the cell under the
 * ball, aim the ball through the Horizontal and Vertical axes, and wait frame by frame with a cap.
 * LastHeart leaves the ball one hit from game over, so a test can check the reason the round
 * prints.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// Cuboids, commandos, rollers, torussians, pylonians, meteors, bosses and touch steering.
public class EnemyTests {
	// Menu, help, then a round in which the ball has rolled 80 up the first platform and stopped.
	static Play Round(params string[] args) {
		var play = new Play(args);
		// Axis values stay set in Input until changed, so Vertical 1 keeps the ball rolling for
		// the 20 frames and the final Vertical 0 is what stops it.
		play.Run("click 0.6 0.5", "frames 2", "click 0.5 0.5", "frames 2", "axis Vertical 1", "frames 20", "axis Vertical 0");
		return play;
	}
	/// <summary>
	/// Cast&lt;object&gt; lets OfType run over the drawables whatever their element type;
	/// subclasses of T are kept too, and the array is a snapshot that later frames do not change.
	/// </summary>
	static T[] All<T>(Game g) { return g.world.drawables.Cast<object>().OfType<T>().ToArray(); }
	/// <summary>
	/// First throws when no Cancer collides with the ball's location, so this needs the ball to be
	/// standing on a platform.
	/// </summary>
	static Cancer Under(Game g) { return All<Cancer>(g).First(c => c.isCollision(g.player.getLoc())); }
	static void SteerAt(Play play, Vector3 target) {
		Vector3 d = target - play.round.player.getLoc();
		// z is zeroed before normalizing so the two axes form a unit direction in the plane: a
		// target 30 right and 40 up gives Horizontal 0.6 and Vertical 0.8.
		d.z = 0;
		d.Normalize();
		// The direction is taken once, so the ball keeps that heading while the axes stay set,
		// even if the target moves. The invariant culture keeps a decimal point in the command
		// text.
		play.Run(string.Format(CultureInfo.InvariantCulture, "axis Horizontal {0}", d.x), string.Format(CultureInfo.InvariantCulture, "axis Vertical {0}", d.y));
	}
	static int Until(Play play, Func<bool> done, int max = 600) {
		int n = 0;
		while (!done() && n++ < max) play.Run("frames 1");
		Assert.True(done(), "gave up after " + max + " frames");
		return n;
	}
	static void Played(Play play, string clip) {
		// The Multiline anchors tie the pattern to the "sounds:" line, and the clip must be a
		// whole entry, first or after ", ", followed by a comma or the line's end, so "roller"
		// does not match a longer name that begins with it.
		Assert.Matches(new Regex("^sounds: (.*, )?" + clip + "(,|$)", RegexOptions.Multiline), play.Show());
	}
	// Two hearts gone now, so the next hit ends the round within the two seconds a heart takes to come back.
	static void LastHeart(Game g) {
		g.player.damage(0, "");
		g.player.damage(0, "");
	}
	/// <summary>
	/// First throws when no mode has that name.
	/// </summary>
	static GameMode Mode(Game g, string name) { return g.gameModes.modes.First(m => m.name == name); }

	[Fact]
	public void CuboidsGrowThenFleeOffTheEdgeOrChaseAndHurt() {
		var play = Round();
		var g = play.round;
		Cancer cell = Under(g);
		cell.spawn("shield");
		play.Run("frames 1");
		var spawned = All<Enemy>(g);
		Assert.NotEmpty(spawned);
		// Every spawned enemy lies within 0.6 of the cell's target radius; the 0.01 allows for
		// float rounding.
		Assert.All(spawned, e => Assert.True(Vector.Distance2D(e.loc, cell.getLoc()) <= cell.getTargetRadius() * 0.6f + 0.01f));

		// Without smart modes cuboids grow, then roll a cube length at a time away from the ball, and drop off the edge.
		var e1 = new Enemy(g, cell.getLoc() + new Vector3(60, 150, 0), cell);
		// Placed 185 across, further out than the first cuboid; the test expects it to be dying a
		// few lines on and then gone from the world.
		var nearEdge = new Enemy(g, cell.getLoc() + new Vector3(185, 100, 0), cell);
		g.world.addDrawable(e1);
		g.world.addDrawable(nearEdge);
		play.Run("frames 1");
		Vector3 start = e1.loc;
		Until(play, () => e1.mover.moving);
		// When the first roll starts the cube has grown to full size: its x scale equals twice its
		// size.
		Assert.Equal(e1.size * 2, e1.shape.transform.localScale.x, 2);
		Until(play, () => !e1.mover.moving);
		// One roll moves exactly one cube length, twice the size, checked to whole units.
		Assert.Equal(e1.size * 2, Vector.Distance2D(start, e1.loc), 0);
		Assert.True(Vector.Distance2D(e1.loc, g.player.getLoc()) > Vector.Distance2D(start, g.player.getLoc()));
		Assert.True(nearEdge.dying);
		Until(play, () => !All<Enemy>(g).Contains(nearEdge));
		// Neither cuboid has touched the ball.
		Assert.Equal(3, g.player.health);

		// Brilliant cuboids chase; contact costs the last heart and names the cuboid.
		g.gameModes.currentPermanentModes["smartermobs"] = Mode(g, "smartermobs");
		var e2 = new Enemy(g, cell.getLoc() + new Vector3(60, 150, 0), cell);
		g.world.addDrawable(e2);
		Until(play, () => Vector.Distance2D(e2.loc, g.player.getLoc()) < 50);
		LastHeart(g);
		Until(play, () => g.isGameOver(), 100);
		// The 200 extra frames let the round reach the screen that prints the reason.
		Assert.Contains("text reason: you hit a Cuboid!", play.Run("frames 200", "show"));
	}

	[Fact]
	public void CommandoIsPassedByJumpingAndHurtsOtherwise() {
		var play = Round();
		var g = play.round;
		// The commando test needs the jump mode, so it waits for evolution to grant it.
		Until(play, () => g.hasMode("jump"));
		g.launchMode(Mode(g, "commando"));
		play.Run("frames 2");
		Commando c = All<Commando>(g).Single();
		Assert.True(Vector.Distance2D(c.loc, g.player.getLoc()) > 400);
		Until(play, () => Vector.Distance2D(c.loc, g.player.getLoc()) < 130);
		// Jump stays held from 130 units away until the commando is past or dead.
		play.Run("axis Jump 1");
		Until(play, () => c.pastPlayer || c.dead);
		Assert.True(c.pastPlayer);
		Assert.Equal(3, g.player.health);

		// Jump is released so the second commando meets the ball on the ground.
		play.Run("axis Jump 0", "frames 60");
		g.spawnManager.spawnMode(Mode(g, "commando"));
		play.Run("frames 2");
		// Last, because the first commando may still be in the world.
		Commando c2 = All<Commando>(g).Last();
		Until(play, () => Vector.Distance2D(c2.loc, g.player.getLoc()) < 100);
		LastHeart(g);
		Until(play, () => g.isGameOver(), 100);
		Assert.Contains("text reason: a Commando got to you!", play.Run("frames 200", "show"));
	}

	// Each kind hurts through the Damager on its own prefab part (trigger box against the ball's Rigidbody).
	[Theory]
	[InlineData("roller", "roller")]
	[InlineData("tunnel", "torussian")]
	[InlineData("pillar", "pylonian")]
	[InlineData("debris", "meteor crash")]
	public void PlatformEnemiesHurtOnTouch(string kind, string hitSound) {
		var play = Round();
		var g = play.round;
		Under(g).spawn(kind);
		play.Run("frames 1");
		Drawable enemy = All<Drawable>(g).First(d => d is Roller || d is Tunnel || d is Pillar || d is Debris);
		SteerAt(play, enemy.getLoc());
		// Health 2 means exactly one hit within the 300-frame cap.
		Until(play, () => g.player.health == 2, 300);
		// After hurting, the enemy no longer damages, so one contact costs one heart.
		Assert.False(((DamageTaker)enemy).isDamaging());
		Played(play, hitSound);
	}

	[Fact]
	public void MeteorShattersOnItsCellAndHitOrOrphanedEnemiesFall() {
		var play = Round();
		var g = play.round;
		Cancer cell = Under(g);
		var meteor = new Debris(g, cell);
		g.world.addDrawable(meteor);
		play.Run("frames 1");
		Assert.True(meteor.loc.z < cell.getLoc().z - 100);
		Until(play, () => meteor.isDead(), 300);
		// It ends 10 below the cell's z, to one decimal, and the landing leaves the ball's health
		// untouched.
		Assert.Equal(cell.getLoc().z - 10, meteor.loc.z, 1);
		Assert.Equal(3, g.player.health);

		var roller = new Roller(g, cell, cell.getParentAngle());
		g.world.addDrawable(roller);
		play.Run("frames 1");
		SteerAt(play, roller.getLoc());
		Until(play, () => g.player.health == 2, 300);
		Assert.False(roller.isDamaging());
		Played(play, "roller");

		// Rolling on off the first platform kills it, and what stands on it falls.
		var tunnel = new Tunnel(g, cell, false);
		var pillar = new Pillar(g, cell);
		g.world.addDrawable(tunnel);
		g.world.addDrawable(pillar);
		// Horizontal is reset because SteerAt left it set; Vertical 1 rolls the ball on until the
		// first cell dies.
		play.Run("axis Horizontal 0", "axis Vertical 1");
		Until(play, () => cell.isDying());
		play.Run("frames 2");
		Assert.True(tunnel.shape.GetComponent<Faller>().isFalling());
		Assert.True(pillar.shape.GetComponent<Faller>().isFalling());
		Until(play, () => !All<Drawable>(g).Contains(roller), 300);
	}

	[Fact]
	public void BossIsTheLastPickApproachesLocksFiresFansAndLeaves() {
		var play = Round();
		var g = play.round;
		// With one mode left, the generator's pick must be the boss.
		g.gameModes.nModesLeft = 1;
		Assert.Equal("boss", g.gameModes.generateMode().name);

		g.launchMode(Mode(g, "boss"));
		play.Run("frames 1");
		Boss boss = All<Boss>(g).First();
		string shown = play.Show();
		Assert.Contains("\"BOSS!\"", shown);
		// Newlines in the description are shown as " / ".
		Assert.Contains("\"" + boss.getDescription().Replace("\n", " / ") + "\"", shown);
		// The boss starts further ahead in y than distanceFromPlayer and is locked only once
		// within that distance.
		Assert.True(boss.loc.y - g.player.getLoc().y > boss.distanceFromPlayer);

		Until(play, () => boss.locked);
		Assert.True(boss.loc.y - g.player.getLoc().y <= boss.distanceFromPlayer);
		Until(play, () => All<Missile>(g).Count(m => m.boss == boss) == boss.nProjectiles, 120);
		Assert.Contains("missile launch", play.Show());
		var dirs = All<Missile>(g).Where(m => m.boss == boss).Select(m => m.originalDir).OrderBy(d => d).ToArray();
		// The fan is symmetric about the boss's look direction: the mean of the smallest and
		// largest headings equals it to one decimal, as headings 1.2, 1.57 and 1.94 average to
		// 1.57.
		Assert.Equal(boss.lookDirection, (dirs.First() + dirs.Last()) / 2, 1);

		// A short lifetime makes the boss leave within the cap.
		boss.lifeTime = 1;
		Until(play, () => !All<Boss>(g).Contains(boss), 300);
		Assert.False(g.isGameOver());
	}

	[Fact]
	public void TouchingABossEndsTheRound() {
		var play = Round();
		var g = play.round;
		var boss = new Boss(g, 1, null);
		g.world.addDrawable(boss);
		play.Run("frames 1");
		// Putting the boss on the ball's location is the contact.
		boss.loc = g.player.getLoc();
		play.Run("frames 1");
		Assert.Contains("text reason: you ran into a boss", play.Run("frames 200", "show"));
	}

	[Fact]
	public void MissilesSplitHomeZigZagAndHit() {
		var play = Round();
		var g = play.round;
		// With homing, zig-zag and acceleration off, the first missile flies straight and splits
		// into three.
		var boss = new Boss(g, 1, null) { homing = false, zigZag = false, missileSplit = 3, missileAcceleration = 0 };
		Vector3 p = g.player.getLoc();
		// Heading -π/2 points down the y axis, at the ball 300 below.
		var splitter = new Missile(g, p + new Vector3(0, 300, 0), -Mathf.PI / 2, boss);
		g.world.addDrawable(splitter);
		Until(play, () => splitter.isDead(), 100);
		play.Run("frames 1");
		var parts = All<Missile>(g);
		Assert.Equal(3, parts.Length);
		// Each part carries nSplit 1.
		Assert.All(parts, m => Assert.Equal(1, m.nSplit));

		// A homing missile sent sideways turns towards the ball; a zig-zag one swings about its heading.
		boss.missileSplit = 1;
		boss.homing = true;
		// The boss's flags are changed between the two constructions, so the test relies on each
		// Missile taking them when built; dir 0 points along +x, past the ball.
		var homer = new Missile(g, p + new Vector3(-300, 300, 0), 0, boss) { dir = 0 };
		boss.homing = false;
		boss.zigZag = true;
		boss.zigZagAngle = 0.5f;
		boss.zigZagSpeed = 0.3f;
		var zigzag = new Missile(g, p + new Vector3(300, 600, 0), Mathf.PI, boss);
		g.world.addDrawable(homer);
		g.world.addDrawable(zigzag);
		play.Run("frames 10");
		// After 10 frames the homer has turned clockwise, down towards the ball.
		Assert.True(homer.dir < -0.1f);
		float min = 9, max = -9;
		for (int i = 0; i < 30; i++) {
			play.Run("frames 1");
			min = Mathf.Min(min, zigzag.dir - Mathf.PI);
			max = Mathf.Max(max, zigzag.dir - Mathf.PI);
		}
		// Over 30 frames the offset from π swings to both sides: at least 0.3 and no more than
		// about zigZagAngle of 0.5 each way.
		Assert.InRange(min, -0.51f, -0.3f);
		Assert.InRange(max, 0.3f, 0.51f);

		Until(play, () => g.player.health < 3, 200);
		Played(play, "missile");
	}

	// On a touch screen a drag begun in the lower third steers along the arrow, a second finger jumps.
	[Fact]
	public void TouchDragSteersAndSecondFingerJumps() {
		// With a dpi given, the round shows the touch arrows sprite.
		var play = new Play("--dpi", "160");
		play.Run("click 0.6 0.5", "frames 2", "click 0.5 0.5", "frames 2");
		var g = play.round;
		Assert.Contains("toolkit: UISprite \"pijlen.png\"", play.Show());
		play.Run("touch 0 Began 0.5 0.6", "frames 10");
		// A touch at 0.6 of the height, above the lower third, moves nothing.
		Assert.Equal(Vector3.zero, g.player.getLoc());

		play.Run("touch 0 Ended 0.5 0.6", "touch 0 Began 0.5 0.1", "frames 80");
		Assert.True(g.hasMode("jump"));
		Vector3 at = g.player.getLoc();
		// A drag begun at 0.1 of the height, straight below its start, rolls the ball up the y
		// axis with x kept near 0.
		Assert.True(at.y > 200 && Mathf.Abs(at.x) < 1);
		play.Run("touch 0 Moved 0.9 0.1", "frames 2");
		Assert.True(g.player.getLoc().x > at.x + 4);
		// Moving the finger to 0.9 turns the heading to 0, along +x.
		Assert.Equal(0, g.player.getDirection(), 3);

		play.Run("touch 0 Moved 0.5 0.1", "touch 1 Began 0.5 0.7", "frames 5");
		// The second finger makes the ball jump while the first one still steers.
		Assert.Equal(Movement.jumping, g.player.state);
		Played(play, "jump");
	}
}
