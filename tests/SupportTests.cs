/*
 * Checks the support code the game rests on: sound objects, the logger, the scalers, the debug
 * touch views and the math, random and colour helpers. Some tests run a Play round and look for
 * live engine objects by name through Live; others call the helpers directly. Round reaches a
 * round through the help, since firstTime is not set, and holds forward input for two frames.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Sound, the logger, the scalers, the debug views and the helpers the game rests on.</summary>
public class SupportTests {
	/// <summary>
	/// Collects live engine objects whose name matches exactly, used to count Audio, Sound and
	/// cloned objects.
	/// </summary>
	static GameObject[] Live(string name) { return Engine.Live().Where(g => g.name == name).ToArray(); }
	static Play Round(params string[] args) {
		var play = new Play(args);
		// The first click opens the help, the second starts the round.
		play.Run("click 0.6 0.5", "click 0.5 0.5", "axis Vertical 1", "frames 2");
		return play;
	}

	[Fact]
	public void SoundPlaysOnlyWithSoundOnAndEachAudioObjectRemovesItself() {
		var play = new Play();
		// The button sound lives on one Audio object, which removes itself within 62 frames.
		Assert.Contains("sounds: button hit", play.Run("click 0.5 0.65", "show"));
		Assert.Single(Live("Audio"));
		play.Run("frames 62");
		Assert.Empty(Live("Audio"));
		// Sound off on the options screen: a round then plays only the soundtrack (music), not the player's sounds.
		play.Run("click 0.85 0.78", "click 0.5 0.05", "show");
		string round = play.Run("click 0.6 0.5", "click 0.5 0.5", "axis Vertical 1", "frames 400", "show");
		Assert.Contains("active: credits", round);
		Assert.Contains("sounds: soundtrack\n", round.Replace("\r", ""));
		Assert.Empty(Live("Audio"));
	}

	[Fact]
	public void GameOverStopsEverySoundAndSoundManagerMakesAnEmptySoundObject() {
		var play = Round();
		// A 100-second clip outlives the round, so only a stop at game over can remove its object.
		SoundPlayer.playClip(new AudioClip { name = "long", length = 100 });
		play.round.player.shape.GetComponent<SoundPlayer>().play(7); // no such clip: plays nothing
		while (!play.host.credits.active) play.Run("frames 1");
		// Only the game-over sound, played after the round's sounds were stopped, is left.
		Assert.Equal(new[] { "game over" }, Live("Audio").Select(g => g.GetComponent<AudioSource>().clip.name));

		// SoundManager.play builds a Sound object with no clip and leaves it not playing.
		SoundManager.play("jump");
		var sound = Assert.Single(Live("Sound")).GetComponent<AudioSource>();
		Assert.Null(sound.clip);
		Assert.False(sound.isPlaying);
	}

	[Fact]
	public void LoggerShowsTheLast35LinesTogglesWithLAndKeepsEveryLineInTheFile() {
		// The Assets folder is removed so the log file counts only this test's lines.
		if (Directory.Exists("Assets")) Directory.Delete("Assets", true);
		var play = Round();
		for (int i = 0; i < 70; i++) Logger.log("line " + i);
		string shown = play.Run("frames 1", "show");
		Assert.DoesNotContain("label: line 34\n", shown.Replace("\r", ""));
		Assert.Contains("label: line 35", shown);
		Assert.Contains("label: line 69", shown);
		// The L key hides the log lines and a second press shows them again.
		Assert.DoesNotContain("label: line", play.Run("key L", "show"));
		Assert.Contains("label: line 69", play.Run("key L", "show"));
		Assert.Equal(70, File.ReadAllLines("Assets/log.txt").Length);
		Logger.log("line 70");
		// Destroying the logger writes the line logged after the last write to the file.
		Object.Destroy(play.host.main.logger);
		play.Run("frames 1");
		Assert.Equal("line 70", File.ReadAllLines("Assets/log.txt").Last());
	}

	[Theory]
	[InlineData("--dpi", "160")]
	[InlineData(null, null)]
	public void LoggerWritesNoFileOnAPhoneOrWithoutARound(string option, string value) {
		if (File.Exists("Assets/log.txt")) File.Delete("Assets/log.txt");
		// A dpi of 160 counts as a phone; with no options no round is started, so neither case
		// writes a log file.
		var play = option == null ? new Play() : Round(option, value);
		Assert.Equal(option != null, play.round != null);
		for (int i = 0; i < 35; i++) Logger.log("line " + i);
		Assert.False(File.Exists("Assets/log.txt"));
	}

	[Fact]
	public void GUITextureScalerFitsTheHelpLabelsToTheCameraOnce() {
		var play = new Play();
		// The screen size is set before the help opens, and the continue label is fitted to 640 by
		// 24.
		Screen.width = 640;
		Screen.height = 240;
		var label = play.host.help.GetComponent<Help>().continueLabel;
		play.Run("click 0.5 0.75", "frames 2");
		Assert.Equal(new Rect(0, 0, 640, 24), label.pixelInset);
		// Opening the help again leaves the inset unchanged, so the fit is made once.
		play.Run("click 0.5 0.5", "click 0.5 0.75", "frames 2");
		Assert.Equal(new Rect(0, 0, 640, 24), label.pixelInset);
	}

	[Fact]
	public void BlobShadowScalerFitsTheProjectorToThePlayersScale() {
		var play = Round();
		Transform shadow = play.round.player.shape.transform.Find("blob shadow");
		var projector = shadow.GetComponent<Projector>();
		// The projector is sized to 48 with aspect 1 and the shadow keeps no rotation.
		Assert.Equal(48, projector.orthographicSize, 3);
		Assert.Equal(1, projector.aspectRatio, 3);
		Assert.Equal(Vector3.zero, shadow.eulerAngles);
	}

	[Fact]
	public void DebugViewsPutASphereAtEachTouchAndTheMarkerAtTheDragAndMoveTheMeteor() {
		var play = new Play("--debug");
		// Maps a screen fraction on the 320 by 480 screen to the world point at depth 100.
		Vector3 World(float x, float y) { return play.host.cam.ScreenToWorldPoint(new Vector3(x * 320, y * 480, 100)); }
		var meteor = Live("test meteor")[0];
		play.Run("frames 1");
		float z = meteor.transform.position.z;
		play.Run("touch 0 Began 0.5 0.1");
		Assert.Equal(World(0.5f, 0.1f), Live("drag marker(Clone)")[0].transform.position);
		// A moved touch at pixel (224, 96) is the fraction (0.7, 0.2), so the marker follows the
		// drag there.
		Input.AddTouch(new Touch { fingerId = 0, phase = TouchPhase.Moved, position = new Vector2(224, 96) });
		play.Run("touch 1 Began 0.5 0.8");
		var spheres = Live("touch sphere(Clone)").Select(s => s.transform.position).ToList();
		// Ten spheres exist: the first two sit at the touches, the rest parked at pixel (-500,
		// -500).
		Assert.Equal(10, spheres.Count);
		Assert.Equal(new[] { World(0.7f, 0.2f), World(0.5f, 0.8f) }, spheres.Take(2));
		Assert.All(spheres.Skip(2), p => Assert.Equal(World(-500 / 320f, -500 / 480f), p));
		Assert.Equal(World(0.7f, 0.2f), Live("drag marker(Clone)")[0].transform.position);
		// A finger lifted ends the drag; a new one above the lower third starts none.
		play.Run("touch 0 Ended 0.7 0.2", "touch 2 Began 0.5 0.9");
		Assert.Equal(World(-500 / 320f, -500 / 480f), Live("drag marker(Clone)")[0].transform.position);
		// The meteor has moved 0.4 along z over the frames run.
		Assert.Equal(z + 0.4f, meteor.transform.position.z, 3);
	}

	[Fact]
	public void TextStrokerDrawsWithTheMultipliedColourAndRestoresTheStyle() {
		var style = new GUIStyle();
		style.normal.textColor = new Color(1, 0.5f, 0.2f);
		GUI.labels.Clear();
		// The colour is multiplied by 0.5: (1, 0.5, 0.2) becomes (0.5, 0.25, 0.1), and the style's
		// colour is set back afterwards.
		TextStroker.stroke(0, 0, 10, 10, "Level 2", style, 0.5f);
		var label = Assert.Single(GUI.labels);
		Assert.Equal("Level 2", label.text);
		Assert.Equal(new Color(0.5f, 0.25f, 0.1f), label.color);
		Assert.Equal(new Color(1, 0.5f, 0.2f), style.normal.textColor);
	}

	[Fact]
	public void LerpInterpolatesPiecewiseAndClamps() {
		var duck = new Lerp(new float[] { 0, 20, 40 }, new float[] { 1, 0.6f, 1 });
		// At 10, halfway from 0 to 20, the value is halfway from 1 to 0.6, giving 0.8; outside 0
		// to 40 the end values hold.
		Assert.Equal(0.8f, duck.interpolate(10), 4);
		Assert.Equal(0.8f, duck.interpolate(30), 4);
		Assert.Equal(1, duck.interpolate(-5), 4);
		Assert.Equal(1, duck.interpolate(99), 4);
	}

	[Fact]
	public void GeometryUtilProjectsOnTheLineAndMeasuresToTheSegment() {
		Vector3 a = new Vector3(0, 0, 0), b = new Vector3(10, 0, 0);
		// Projection is onto the infinite line, so x 13 lies past b.
		Assert.Equal(new Vector3(13, 0, 0), GeometryUtil.projectPointOnLine(a, b, new Vector3(13, 4, 7)));
		Assert.Equal(4, GeometryUtil.distancePointFromLine(a, b, new Vector3(5, 4, 0)), 4);
		// Distance is to the segment: from (13, 4, 0) it is measured to b, sqrt(3² + 4²) = 5, and
		// from (-3, -4, 0) to a, also 5.
		Assert.Equal(5, GeometryUtil.distancePointFromLine(a, b, new Vector3(13, 4, 0)), 4);
		Assert.Equal(5, GeometryUtil.distancePointFromLine(a, b, new Vector3(-3, -4, 0)), 4);
	}

	[Fact]
	public void ColorHelperVariesTheChannelsWithinMinAndMaxAndKeepsAlpha() {
		// With a fixed seed, every channel stays within 0.2 to 0.8 and alpha stays 0.3.
		UnityEngine.Random.InitState(5);
		for (int i = 0; i < 50; i++) {
			Color c = ColorHelper.randomAdd(new Color(0.9f, 0.1f, 0.5f, 0.3f), 0.5f, 0.2f, 0.8f);
			Assert.All(new[] { c.r, c.g, c.b }, v => Assert.InRange(v, 0.2f, 0.8f));
			Assert.Equal(0.3f, c.a);
		}
		Assert.Equal(0.6f, ColorHelper.randomAdd(new Color(0.5f, 0.5f, 0.5f), 0.1f, 0.6f, 0.4f).r);
	}

	[Fact]
	public void RandRoundsIntsTicksAndDrawsNormalValues() {
		UnityEngine.Random.InitState(7);
		var ints = Enumerable.Range(0, 4000).Select(i => Rand.getInt(0, 2)).ToList();
		// getInt(0, 2) rounds, so 1 comes up about half the time and 0 about a quarter.
		Assert.InRange(ints.Count(v => v == 1), 1800, 2200);
		Assert.InRange(ints.Count(v => v == 0), 850, 1150);
		Assert.Equal(1, Rand.getDouble(false));
		Assert.Equal(1, Rand.getDouble(-5, -3, false));
		Assert.All(Enumerable.Range(0, 100).Select(i => Rand.getSign()), s => Assert.True(s == 1 || s == -1));
		// Normal draws have a mean near 0 and a standard deviation near 1.
		var normal = Enumerable.Range(0, 4000).Select(i => (double)Rand.getNormDouble()).ToList();
		double mean = normal.Average();
		Assert.InRange(mean, -0.1, 0.1);
		Assert.InRange(System.Math.Sqrt(normal.Average(v => (v - mean) * (v - mean))), 0.9, 1.1);
	}

	[Fact]
	public void VectorDistance2DIgnoresZ() {
		// Only x and y count: sqrt(3² + 4²) = 5, whatever the z of 100.
		Assert.Equal(5, Vector.Distance2D(new Vector3(1, 1, 0), new Vector3(4, 5, 100)), 4);
	}

	[Fact]
	public void MeshCollisionHandlerHitsInsideAndOnTheEdgeOfATriangleSeenFlat() {
		var mesh = new Mesh { vertices = new[] { new Vector3(0, 0, 0), new Vector3(10, 0, 0), new Vector3(0, 10, 0) }, triangles = new[] { 0, 1, 2 } };
		// The triangle is tested seen flat along z, so z 50 still hits; (5, 5) on the hypotenuse
		// counts, (6, 6) lies outside.
		Assert.True(MeshCollisionHandler.isCollision(mesh, new Vector3(2, 2, 50)));
		Assert.True(MeshCollisionHandler.isCollision(mesh, new Vector3(5, 5, 0)));
		Assert.False(MeshCollisionHandler.isCollision(mesh, new Vector3(6, 6, 0)));
		mesh.vertices = mesh.vertices.Select(v => v + new Vector3(0, 0, 10)).ToArray();
		// After shifting the mesh in z, (6, 6) still misses, and an empty mesh never hits.
		Assert.False(MeshCollisionHandler.isCollision(mesh, new Vector3(6, 6, 50)));
		Assert.False(MeshCollisionHandler.isCollision(new Mesh(), new Vector3(0, 0, 0)));
	}

	[Fact]
	public void ArrayIndexUnboxesItsArguments() {
		// The boxed int and long are unboxed to 3 and 4; a null argument throws.
		var index = new ArrayIndex((object)3, (object)4L);
		Assert.Equal((3, 4), (index.x, index.y));
		Assert.ThrowsAny<System.Exception>(() => new ArrayIndex(null, 1));
	}

	[Fact]
	public void BackgroundCircleLayerRemovesOnlyTheFirstMatch() {
		var layer = new BackgroundCircleLayer(0);
		BackgroundCircle a = new GameObject("a").AddComponent<BackgroundCircle>(), b = new GameObject("b").AddComponent<BackgroundCircle>();
		layer.add(a);
		layer.add(b);
		// With a added twice, remove drops only its first entry, leaving b then a.
		layer.add(a);
		layer.remove(a);
		Assert.Equal(new[] { b, a }, layer.circles);
	}
}
