// The host's part, as the Unity player would do it: builds the scene in code as the editor would have saved
// it, runs frames of 1/60 s through the stand-in engine, reads commands from stdin and prints what the screen shows.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

public static class Program {
	public static void Main(string[] args) {
		// Each stdin line is one command for Host.Execute. The loop stops at end of input or as
		// soon as a frame has asked the application to quit, so any later lines are left unread.
		var host = new Host(args, Console.Out);
		string line;
		while (!Application.quitRequested && (line = Console.In.ReadLine()) != null) host.Execute(line);
	}
}

public class Host {
	/// <summary>
	/// This is the default step for the frames command, and the step used by the single frame that
	/// each input command (click, down, up, key, touch) runs.
	/// </summary>
	public const float FrameTime = 1f / 60;
	/// <summary>
	/// These are the root objects of the seven screens. Show lists the active ones in the order
	/// menu, game, help, options, credits, demo, controller.
	/// </summary>
	public GameObject menu, game, help, options, credits, demo, controller;
	public main main;
	public Globals globals;
	public Camera cam;
	readonly TextWriter output;
	/// <summary>
	/// Set by --debug. It makes Build add the touch debug views, and it makes Show print the
	/// positions of the debug objects.
	/// </summary>
	bool debug;

	public Host(string[] args, TextWriter output) {
		this.output = output;
		// Options that take a value read it with args[++i]. If such an option comes last with no
		// value, the index goes past the array and throws; a value that is not a number makes
		// int.Parse or float.Parse throw.
		for (int i = 0; i < args.Length; i++) {
			switch (args[i]) {
				case "--seed": UnityEngine.Random.InitState(int.Parse(args[++i])); break;
				// The invariant culture makes "1.5" parse the same on every system locale.
				case "--dpi": Screen.dpi = float.Parse(args[++i], CultureInfo.InvariantCulture); break;
				case "--demo": Data.demo = true; break;
				case "--press": Data.press = true; break;
				case "--tradefair": Data.tradeFair = true; break;
				case "--controller": Data.controller = true; break;
				case "--debug": debug = true; break;
				case "--prefs": PlayerPrefs.Keep(args[++i]); break;
				// An unknown option is reported and skipped, and the remaining arguments are still
				// read.
				default: output.WriteLine("unknown option " + args[i]); break;
			}
		}
		// The screen size comes from Data before anything is built. Pixels later scales command
		// coordinates by these values.
		Screen.width = Data.screenWidth;
		Screen.height = Data.screenHeight;
		Directory.CreateDirectory("Assets"); // the project folder, where Logger.save writes Assets/log.txt
		// Between BeginLoad and EndLoad every new GameObject counts as loading and is not live. No
		// OnEnable runs while Build is still wiring fields, and everything wakes together at
		// EndLoad.
		Engine.BeginLoad();
		Build();
		Engine.EndLoad();
	}

	static GameObject Make(string name, GameObject parent = null) {
		var go = new GameObject(name);
		if (parent != null) go.transform.parent = parent.transform;
		return go;
	}
	static T Add<T>(GameObject go) where T : Component { return go.AddComponent<T>(); }
	/// <summary>
	/// Clips are placeholders carrying only a name and a length in seconds; the default is 1, and
	/// the soundtrack gets 300.
	/// </summary>
	static AudioClip Clip(string name, float length = 1) { return new AudioClip { name = name, length = length }; }
	static Material Mat(string name) { return new Material { name = name }; }
	static GUITexture Picture(string name, GameObject parent) { return Add<GUITexture>(Make(name, parent)); }
	static GUIText Text(string name, GameObject parent, string text) {
		var t = Add<GUIText>(Make(name, parent));
		t.text = text;
		return t;
	}
	static GameObject Rendered(string name, GameObject parent = null) {
		var go = Make(name, parent);
		Add<MeshFilter>(go);
		Add<MeshRenderer>(go);
		return go;
	}
	/// <summary>
	/// Adds a DefaultDisabler to the component's object and returns the same component, so it can
	/// be assigned inline.
	/// </summary>
	static T Disabled<T>(T c) where T : Component { Add<DefaultDisabler>(c.gameObject); return c; }
	/// <summary>
	/// The clips are added to the player's sounds list in the order given, each with the default
	/// length of 1 s.
	/// </summary>
	static SoundPlayer Sounds(GameObject go, params string[] clips) {
		var player = Add<SoundPlayer>(go);
		foreach (var c in clips) player.sounds.Add(Clip(c));
		return player;
	}
	/// <summary>
	/// Pairs a trigger BoxCollider with a Damager on the same object and returns the Damager, whose
	/// transform the caller can still move.
	/// </summary>
	static Damager Hurts(GameObject go) {
		Add<BoxCollider>(go).isTrigger = true;
		return Add<Damager>(go);
	}

	void Build() {
		// Always live.
		Add<Options>(Make("options settings"));
		var logger = Add<Logger>(Make("logger"));
		logger.logLabel = new GUIStyle();
		var fps = Make("FPS");
		Add<GUIText>(fps);
		var social = Add<AchievementManager>(Make("social"));
		var cameraTarget = Make("camera target");
		var camera = Make("main camera", cameraTarget);
		// The camera hangs under the camera target at local z -600, so moving the target moves the
		// camera with it. The background quad sits at z 1200, beyond the origin.
		camera.transform.localPosition = new Vector3(0, 0, -600);
		cam = Add<Camera>(camera);
		Add<CameraController>(camera);
		var backgroundQuad = Rendered("background");
		backgroundQuad.transform.position = new Vector3(0, 0, 1200);
		backgroundQuad.renderer.sharedMaterial = Mat("background");
		var backgroundParticles = Make("background particles");
		var background = Add<Background>(Make("background circles"));
		var soundtrack = Add<AudioSource>(Make("soundtrack"));
		AudioClip buttonHit = Clip("button hit");

		// The screens; only the menu is active at start.
		game = Make("game");
		globals = Add<Globals>(game);
		main = Add<main>(game);
		menu = Make("menu");
		help = Make("help");
		options = Make("options");
		credits = Make("credits");
		demo = Make("demo");
		controller = Make("controller");

		// Every public Material or AudioClip field of Globals gets a placeholder named after the
		// field, so none of them stays null. Array fields do not match these types and are filled
		// separately below.
		foreach (var f in typeof(Globals).GetFields()) {
			if (f.FieldType == typeof(Material)) f.SetValue(globals, Mat(f.Name));
			if (f.FieldType == typeof(AudioClip)) f.SetValue(globals, Clip(f.Name));
		}
		// The number of boss materials comes from the array Globals allocates; this loop only
		// fills its slots.
		for (int i = 0; i < globals.bossMaterials.Length; i++) globals.bossMaterials[i] = Mat("boss material " + i);
		globals.soundtrack[0] = Clip("soundtrack", 300);
		globals.soundtrackSource = soundtrack;
		globals.cameraTarget = globals.verticalCameraTarget = cameraTarget.transform;
		globals.mainCamera = camera;
		globals.background = backgroundQuad;
		globals.backgroundParticles = backgroundParticles;
		globals.flyingText = Add<FlyingText>(Make("flying text"));
		globals.social = social;
		globals.FPS = Add<FPSTimer>(fps);
		// This must run before the menu and credits wiring below, because those copy
		// globals.cancerPrefab and globals.particlePrefab, which are still null until BuildPrefabs
		// sets them.
		BuildPrefabs();

		var circle = Rendered("background circle");
		Add<BackgroundCircle>(circle);
		// Turning the circle into a prefab removes it from the loading list, so it never wakes and
		// serves only as the template that Background clones.
		background.backgroundCirclePrefab = Engine.Prefab(circle);
		main.background = background;
		main.logger = logger.gameObject;
		main.creditsContainer = credits;
		main.gameContainer = game;
		main.demoContainer = demo;
		main.levelLabel = new GUIStyle();
		main.modeLabel = new GUIStyle();

		var mainMenu = Add<MainMenu>(menu);
		mainMenu.gameContainer = game;
		mainMenu.menuContainer = menu;
		mainMenu.helpContainer = help;
		mainMenu.optionsContainer = options;
		// The highlight fields hold the DefaultDisabler component, not the GUITexture, although
		// both sit on the same object.
		mainMenu.highlightPlay = Add<DefaultDisabler>(Picture("Play highlight", menu).gameObject);
		mainMenu.highlightHelp = Add<DefaultDisabler>(Picture("Help highlight", menu).gameObject);
		mainMenu.highlightOptions = Add<DefaultDisabler>(Picture("Options highlight", menu).gameObject);
		mainMenu.demoScreen = Disabled(Picture("demo title", menu)).gameObject;
		mainMenu.normalScreen = Disabled(Picture("normal title", menu)).gameObject;
		mainMenu.presentsScreen = Disabled(Picture("presents title", menu)).gameObject;
		mainMenu.social = social.gameObject;
		mainMenu.buttonHit = buttonHit;
		mainMenu.cancerPrefab = globals.cancerPrefab;
		mainMenu.cancerMaterial = globals.cancerMaterial;
		mainMenu.globals = globals;
		mainMenu.cam = cam;

		var helpScreen = Add<Help>(help);
		helpScreen.continueLabel = Picture("continue label", help);
		helpScreen.returnLabel = Picture("return label", help);
		// Both help labels get a 320x48 pixel inset and a GUITextureScaler tied to the main
		// camera.
		foreach (var label in new[] { helpScreen.continueLabel, helpScreen.returnLabel }) {
			label.pixelInset = new Rect(0, 0, 320, 48);
			Add<GUITextureScaler>(label.gameObject).mainCamera = cam;
		}
		helpScreen.gameContainer = game;
		helpScreen.menuContainer = menu;
		helpScreen.helpContainer = help;
		helpScreen.buttonHit = buttonHit;

		var optionsScreen = Add<OptionsScreen>(options);
		optionsScreen.optionsContainer = options;
		optionsScreen.menuContainer = menu;
		// The label index follows the Difficulty values: easy 0, normal 1, hard 2.
		string[] difficulties = { "easy", "normal", "hard" };
		for (int i = 0; i < 3; i++) optionsScreen.difficultyLabels[i] = Picture(difficulties[i] + " selected", options);
		string[] states = { "off", "on" };
		// In each switch array, index 0 is the off picture and index 1 is the on picture.
		for (int i = 0; i < 2; i++) {
			optionsScreen.soundSwitch[i] = Picture("sound " + states[i], options);
			optionsScreen.musicSwitch[i] = Picture("music " + states[i], options);
			optionsScreen.lowQualitySwitch[i] = Picture("low quality " + states[i], options);
			optionsScreen.extremeSwitch[i] = Picture("extreme " + states[i], options);
			optionsScreen.flipSwitch[i] = Disabled(Picture("lefty flip " + states[i], options));
		}
		optionsScreen.extremeLabels[0] = Text("extreme locked", options, "Finish level 2 on hard\nto unlock extreme mode.");
		optionsScreen.extremeLabels[1] = Text("extreme label", options, "extreme mode");
		optionsScreen.flipLabel = Disabled(Text("flip label", options, "lefty flip"));
		optionsScreen.cam = cam;
		optionsScreen.buttonHit = buttonHit;

		var creditsScreen = Add<Credits>(credits);
		Sounds(credits, "game over");
		creditsScreen.gameContainer = game;
		creditsScreen.creditsContainer = credits;
		creditsScreen.menuContainer = menu;
		creditsScreen.helpContainer = help;
		creditsScreen.controllerContainer = controller;
		creditsScreen.social = social;
		creditsScreen.failYourScoreLabel = Text("your score label", credits, "your score");
		creditsScreen.failYourScoreValue = Text("your score", credits, "");
		creditsScreen.failHighScoreLabel = Text("high score", credits, "high score");
		creditsScreen.newHighScoreLabel = Text("new high score label", credits, "new high score!");
		creditsScreen.newHighScoreValue = Text("new high score", credits, "");
		creditsScreen.reasonLabel = Text("reason", credits, "");
		creditsScreen.tipLabel = Text("tip", credits, "");
		creditsScreen.background = Rendered("credits background", credits);
		creditsScreen.background.renderer.sharedMaterial = Mat("credits background");
		creditsScreen.cam = cam;
		creditsScreen.buttonHit = buttonHit;
		creditsScreen.particlePrefab = globals.particlePrefab;
		creditsScreen.cancerMaterial = globals.cancerMaterial;
		creditsScreen.globals = globals;

		var demoScreen = Add<Demo>(demo);
		demoScreen.cam = cam;
		demoScreen.creditsContainer = credits;
		demoScreen.demoContainer = demo;

		var controllerScreen = Add<Controller>(controller);
		controllerScreen.controllerContainer = controller;
		controllerScreen.gameContainer = game;
		controllerScreen.cam = cam;

		// All screens but the menu are switched off while the scene is still loading. No OnDisable
		// is sent, because nothing is live yet, and at EndLoad only behaviours on active objects
		// get OnEnable, so these screens stay asleep.
		foreach (var screen in new[] { game, help, options, credits, demo, controller }) screen.SetActiveRecursively(false);
		if (debug) BuildDebugViews();
	}

	// The debug views (--debug): spheres at the touches and a marker at the drag, and a test meteor moving along z.
	void BuildDebugViews() {
		var views = Make("touch debug");
		Add<TouchInterpreter>(views);
		var testMain = Add<TestMain>(views);
		testMain.cam = cam;
		// Both prefabs are templates that TestMain clones; the originals are kept out of the
		// frame.
		testMain.spherePrefab = Engine.Prefab(Rendered("touch sphere"));
		testMain.dragPrefab = Engine.Prefab(Rendered("drag marker"));
		var meteor = Rendered("test meteor");
		Hurts(meteor);
		Add<Test>(meteor);
	}

	void BuildPrefabs() {
		// The player prefab holds a rendered child sphere and a blob-shadow child with a
		// Projector. Sounds are added in the order jump, fly, land, fall.
		var player = Make("player");
		Rendered("Sphere", player);
		Add<PlayerCollider>(player);
		Sounds(player, "jump", "fly", "land", "fall");
		Add<BoxCollider>(player);
		Add<Rigidbody>(player);
		var shadow = Make("blob shadow", player);
		Add<Projector>(shadow);
		Add<BlobShadowScaler>(shadow);
		globals.playerPrefab = Engine.Prefab(player);

		globals.playerTracePrefab = Engine.Prefab(Rendered("player trace"));
		var cancer = Rendered("platform");
		Add<Cancer>(cancer);
		Add<BoxCollider>(cancer);
		globals.cancerPrefab = Engine.Prefab(cancer);

		var enemy = Make("cuboid");
		Rendered("model", Make("cube", enemy));
		Add<CubeMover>(enemy);
		Sounds(enemy, "cuboid hit");
		globals.enemyPrefab = Engine.Prefab(enemy);

		var commando = Make("commando");
		Rendered("model", commando);
		Sounds(commando, "commando hit", "commando charge");
		globals.commandoPrefab = Engine.Prefab(commando);

		// Each slot of globals.bossPrefabs gets its own prefab named "boss 0", "boss 1" and so on.
		// The number of slots is set by the array Globals allocates.
		for (int i = 0; i < globals.bossPrefabs.Length; i++) {
			var boss = Make("boss " + i);
			Rendered("model", boss);
			Add<BossMissileLauncher>(boss);
			Sounds(boss, "missile launch");
			globals.bossPrefabs[i] = Engine.Prefab(boss);
		}
		var missile = Rendered("missile");
		Sounds(missile, "missile");
		globals.missilePrefab = Engine.Prefab(missile);

		var debris = Rendered("meteor");
		Add<Damager>(debris);
		Sounds(debris, "meteor fall", "meteor crash");
		globals.debrisPrefab = Engine.Prefab(debris);

		var tunnel = Make("torussian");
		// Only the nested torus is a damaging trigger; the Faller and the sounds sit on the root
		// "torussian" object.
		Hurts(Rendered("torus", Make("rotation-z", tunnel)));
		Add<Faller>(tunnel);
		Sounds(tunnel, "torussian");
		globals.tunnelPrefab = Engine.Prefab(tunnel);

		var roller = Make("roller");
		var model = Make("model", roller);
		Hurts(Rendered("cylinder", Make("leftSide", model)));
		Hurts(Rendered("cylinder", Make("rightSide", model)));
		Hurts(Rendered("face", model));
		Add<Faller>(roller);
		Sounds(roller, "roller");
		globals.rollerPrefab = Engine.Prefab(roller);

		var pillar = Make("pylonian");
		var rotation = Make("rotation", pillar);
		// The damaging trigger is a separate, unrendered child, set 0.5 units back along local z
		// from the rotation object.
		Hurts(Make("collider", rotation)).transform.localPosition = new Vector3(0, 0, -0.5f);
		Rendered("model", Make("headbang", rotation));
		Add<Faller>(pillar);
		Sounds(pillar, "pylonian");
		globals.pillarPrefab = Engine.Prefab(pillar);

		globals.particlePrefab = Engine.Prefab(Rendered("particle"));
		// These three prefabs are bare objects with nothing but a Transform.
		globals.floorPrefab = Engine.Prefab(Make("floor"));
		globals.decayPrefab = Engine.Prefab(Make("decay"));
		globals.shieldPrefab = Engine.Prefab(Make("shield"));
	}

	/// <summary>
	/// Parses with the invariant culture and NumberStyles.Float, so a sign, a decimal point and an
	/// exponent are accepted, but thousands separators are not.
	/// </summary>
	static bool Number(string s, out float v) {
		return float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out v);
	}

	/// <summary>
	/// Stops early once a frame has requested quit. The message is printed in that frame, and the
	/// loop ends before another step.
	/// </summary>
	public void Frames(int n, float dt = FrameTime) {
		for (int i = 0; i < n && !Application.quitRequested; i++) {
			Engine.Step(dt);
			if (Application.quitRequested) output.WriteLine("quit requested");
		}
	}

	/// <summary>
	/// Converts screen fractions into pixels. For example, 0.5 0.25 on a 960x640 screen gives (480,
	/// 160). y counts from the bottom, since UI.update flips mouse y for the toolkit's top-left
	/// boxes.
	/// </summary>
	static Vector3 Pixels(float x, float y) { return new Vector3(x * Screen.width, y * Screen.height, 0); }

	public void Execute(string line) {
		line = line.Trim();
		if (line.Length == 0 || line.StartsWith("#")) return;
		// A null separator splits on any whitespace, and RemoveEmptyEntries merges runs of spaces,
		// so w[0] is always the command word.
		string[] w = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		var n = new float[w.Length];
		// Every word after the command is parsed in advance, and a word that is not a number
		// leaves 0. ok then re-checks the exact word count and the indices each command needs.
		for (int i = 1; i < w.Length; i++) Number(w[i], out n[i]);
		bool ok(params int[] numbers) {
			if (w.Length == numbers.Length + 1 && numbers.All(i => Number(w[i], out n[i]))) return true;
			output.WriteLine("bad arguments: " + line);
			return false;
		}
		switch (w[0]) {
			// "frames n" or "frames n dt". The count is truncated by the int cast, so "frames 2.9"
			// runs 2 frames.
			case "frames": if (w.Length == 3 ? ok(1, 2) : ok(1)) Frames((int)n[1], w.Length == 3 ? n[2] : FrameTime); break;
			// A click is a press frame followed by a release frame at the same point, two frames
			// in all.
			case "click":
				if (!ok(1, 2)) break;
				Input.SetMouse(true, Pixels(n[1], n[2]));
				Frames(1);
				Input.SetMouse(false, Pixels(n[1], n[2]));
				Frames(1);
				break;
			// "down x y" or "up x y" changes the mouse button state and runs one frame.
			case "down":
			case "up":
				if (!ok(1, 2)) break;
				Input.SetMouse(w[0] == "down", Pixels(n[1], n[2]));
				Frames(1);
				break;
			// Sets the axis value without running a frame; it takes effect on the next command
			// that steps.
			case "axis":
				if (w.Length == 3 && Number(w[2], out n[2])) Input.SetAxis(w[1], n[2]);
				else output.WriteLine("bad arguments: " + line);
				break;
			case "key":
				KeyCode key;
				// Enum.TryParse matches KeyCode names case-sensitively and also accepts plain
				// numbers, even ones that name no key.
				if (w.Length == 2 && Enum.TryParse(w[1], out key)) { Input.PressKey(key); Frames(1); }
				else output.WriteLine("unknown key: " + line);
				break;
			case "touch":
				TouchPhase phase;
				// The form is "touch id phase x y", with the phase given by its TouchPhase name
				// and x, y as screen fractions, for example "touch 0 Began 0.5 0.5".
				if (w.Length == 5 && Enum.TryParse(w[2], out phase) && new[] { 1, 3, 4 }.All(i => Number(w[i], out n[i]))) {
					Input.AddTouch(new Touch { fingerId = (int)n[1], phase = phase, position = Pixels(n[3], n[4]) });
					Frames(1);
				} else output.WriteLine("bad arguments: " + line);
				break;
			// Show only reports the state; it does not advance time.
			case "show": Show(); break;
			default: output.WriteLine("unknown command: " + w[0]); break;
		}
	}

	public void Show() {
		var o = output;
		// Prints, in order: the time, the active screens, the visible texts and pictures, the
		// toolkit elements, the GUI labels, the round, the debug objects, and the event lists
		// collected since the last show.
		o.WriteLine("== screen at " + Time.time.ToString("0.00", CultureInfo.InvariantCulture) + " s");
		var screens = new[] { menu, game, help, options, credits, demo, controller };
		// active is each screen root's own flag, so a child switched off inside an active screen
		// does not change this line.
		o.WriteLine("active: " + string.Join(", ", screens.Where(s => s.active).Select(s => s.name)));
		// Only live objects are listed, so prefabs and everything under inactive screens are left
		// out. A text or picture also needs its component enabled to be listed.
		foreach (var go in Engine.Live()) {
			var text = go.GetComponent<GUIText>();
			if (text != null && text.enabled) o.WriteLine("text " + go.name + ": " + text.text.Replace("\n", " / "));
			var picture = go.GetComponent<GUITexture>();
			if (picture != null && picture.enabled) o.WriteLine("picture: " + go.name);
		}
		foreach (var e in UI.live.Where(e => !e.hidden)) o.WriteLine("toolkit: " + e.ToString().Replace("\n", " / "));
		// Engine.Step clears GUI.labels before each OnGUI pass, so these are the labels drawn in
		// the last frame.
		foreach (var label in GUI.labels) o.WriteLine("label: " + label.text);
		// When main.game is null, no round is running, and the round, player, drawables and circle
		// lines are skipped.
		var round = main.game;
		if (round != null) {
			o.WriteLine(string.Format(CultureInfo.InvariantCulture, "round: time {0:0.00} s, level {1}, modes: {2}",
				round.getSurviveTime(), round.getLevel(), string.Join(" ", round.gameModes.modes.Where(m => round.hasMode(m.name)).Select(m => m.name))));
			var p = round.player;
			o.WriteLine(string.Format(CultureInfo.InvariantCulture, "player: at ({0:0.0}, {1:0.0}, {2:0.0}), health {3}, {4}{5}",
				p.loc.x, p.loc.y, p.loc.z, p.health, p.state, p.isDying() ? ", dying" : ""));
			// Drawables are counted by runtime type name, and SortedDictionary prints them
			// alphabetically. For example, three A and one B give "3 A, 1 B".
			var kinds = new SortedDictionary<string, int>();
			foreach (var d in round.world.drawables) {
				string kind = d.GetType().Name;
				kinds[kind] = kinds.TryGetValue(kind, out int c) ? c + 1 : 1;
			}
			o.WriteLine("drawables: " + string.Join(", ", kinds.Select(k => k.Value + " " + k.Key)));
			o.WriteLine("background circles: " + Engine.Live().Count(g => g.GetComponent<BackgroundCircle>() != null));
		}
		if (debug) {
			// Spheres and the marker parked off-screen by TestMain are left out.
			Vector3 parked = cam.ScreenToWorldPoint(new Vector3(-500, -500, 100));
			// && binds tighter than ||, so only spheres and drag markers are checked against the
			// parked point; objects carrying Test are always listed.
			foreach (var go in Engine.Live().Where(g => g.GetComponent<Test>() != null || (g.name == "touch sphere(Clone)" || g.name == "drag marker(Clone)") && g.transform.position != parked))
				o.WriteLine(string.Format(CultureInfo.InvariantCulture, "debug: {0} at ({1:0.0}, {2:0.0}, {3:0.0})", go.name, go.transform.position.x, go.transform.position.y, go.transform.position.z));
		}
		// Each list is emptied after printing, so every show reports only what happened since the
		// previous one.
		Report("sounds", AudioSource.played);
		Report("opened", Application.opened);
		Report("social", Social.reported);
		Report("saved", PlayerPrefs.written);
	}

	/// <summary>
	/// An empty list prints nothing but is still cleared.
	/// </summary>
	void Report(string what, List<string> items) {
		if (items.Count > 0) output.WriteLine(what + ": " + string.Join(", ", items));
		items.Clear();
	}
}
