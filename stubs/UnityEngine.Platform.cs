// Stand-in for the engine's platform services: Time, Screen, Input (fed by the host), Camera's view maths,
// PlayerPrefs (in memory, or kept in a file the host names), Application, SystemInfo, Debug and the Social sign-in service. Nothing real is reached.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine {

	public static class Time {
		public static float deltaTime, time, timeScale = 1;
	}

	public struct Resolution { public int width, height; }

	public static class Screen {
		public static int width = 320, height = 480;
		public static float dpi;
		public static Resolution currentResolution { get { return new Resolution { width = width, height = height }; } }
	}

	public enum KeyCode { None, Escape, L }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch {
		public int fingerId;
		public Vector2 position;
		public TouchPhase phase;
	}

	public enum EventType { None, KeyDown, Repaint }

	public class Event {
		public static Event current;
		public EventType type;
		public KeyCode keyCode;
	}

	/// <summary>Input as the host sets it: held axes, mouse, keys and touches of the coming frame.</summary>
	public static class Input {
		static Dictionary<string, float> axes = new Dictionary<string, float>();
		static HashSet<KeyCode> keys = new HashSet<KeyCode>(), keysNow = new HashSet<KeyCode>();
		static bool mouseHeld, mouseWasHeld, mouseWanted;
		static List<Touch> pendingTouches = new List<Touch>();
		public static Vector3 mousePosition;
		public static Touch[] touches = new Touch[0];

		public static void SetAxis(string name, float value) { axes[name] = value; }
		public static void PressKey(KeyCode key) { keys.Add(key); }
		public static void SetMouse(bool down, Vector3 position) { mouseWanted = down; mousePosition = position; }
		public static void AddTouch(Touch touch) { pendingTouches.Add(touch); }

		internal static void BeginFrame() {
			mouseWasHeld = mouseHeld;
			mouseHeld = mouseWanted;
			keysNow = keys;
			keys = new HashSet<KeyCode>();
			touches = pendingTouches.ToArray();
			pendingTouches.Clear();
		}
		internal static void EndFrame() { keysNow.Clear(); touches = new Touch[0]; }
		internal static Event FrameEvent() {
			var e = new Event { type = EventType.Repaint };
			foreach (var k in keysNow) { e.type = EventType.KeyDown; e.keyCode = k; }
			return e;
		}

		public static float GetAxis(string name) { float v; return axes.TryGetValue(name, out v) ? v : 0; }
		public static bool GetKeyDown(KeyCode key) { return keysNow.Contains(key); }
		public static bool GetMouseButton(int button) { return button == 0 && mouseHeld; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && mouseHeld && !mouseWasHeld; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && !mouseHeld && mouseWasHeld; }
	}

	/// <summary>A perspective camera looking along +z from its world position; view rotation is not modelled.</summary>
	public class Camera : Behaviour {
		public float fieldOfView = 60;
		public int pixelWidth { get { return Screen.width; } }
		public int pixelHeight { get { return Screen.height; } }
		public float aspect { get { return (float)pixelWidth / pixelHeight; } }

		public Vector3 ScreenToViewportPoint(Vector3 p) { return new Vector3(p.x / pixelWidth, p.y / pixelHeight, p.z); }
		public Vector3 ViewportToScreenPoint(Vector3 p) { return new Vector3(p.x * pixelWidth, p.y * pixelHeight, p.z); }
		public Vector3 ViewportToWorldPoint(Vector3 p) {
			float halfHeight = (float)System.Math.Tan(fieldOfView * System.Math.PI / 360) * p.z;
			float halfWidth = halfHeight * aspect;
			return transform.position + new Vector3((p.x - 0.5f) * 2 * halfWidth, (p.y - 0.5f) * 2 * halfHeight, p.z);
		}
		public Vector3 ScreenToWorldPoint(Vector3 p) { return ViewportToWorldPoint(ScreenToViewportPoint(p)); }
	}

	/// <summary>Kept in memory for the run; every write is also listed in <see cref="written"/> for the host.</summary>
	public static class PlayerPrefs {
		static Dictionary<string, object> store = new Dictionary<string, object>();
		public static List<string> written = new List<string>();

		static T Get<T>(string key, T defaultValue) { object v; return store.TryGetValue(key, out v) && v is T ? (T)v : defaultValue; }
		static string file;

		/// <summary>Keeps the values in a file, as the player keeps them on disk: read now if it exists, written again at every Set.</summary>
		public static void Keep(string path) {
			file = path;
			if (!File.Exists(path)) return;
			foreach (string line in File.ReadAllLines(path)) {
				string[] p = line.Split('\t');
				string v = Uri.UnescapeDataString(p[2]);
				store[Uri.UnescapeDataString(p[0])] = p[1] == "Int32" ? int.Parse(v, CultureInfo.InvariantCulture) : p[1] == "Single" ? (object)float.Parse(v, CultureInfo.InvariantCulture) : v;
			}
		}

		static void Set(string key, object value) {
			store[key] = value;
			written.Add(key + "=" + value);
			if (file != null) File.WriteAllLines(file, store.Select(e => Uri.EscapeDataString(e.Key) + "\t" + e.Value.GetType().Name + "\t" + Uri.EscapeDataString(Convert.ToString(e.Value, CultureInfo.InvariantCulture))));
		}
		public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
		public static float GetFloat(string key, float defaultValue = 0) { return Get(key, defaultValue); }
		public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }
		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value); }
	}

	public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, OSXWebPlayer, WindowsWebPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer }

	/// <summary>OpenURL is recorded; Quit is recorded for the host, which ends the program after the frame.</summary>
	public static class Application {
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
		public static List<string> opened = new List<string>();
		public static bool quitRequested;
		public static void OpenURL(string url) { opened.Add(url); }
		public static void Quit() { quitRequested = true; }
	}

	public static class SystemInfo {
		public static string operatingSystem = "Linux";
	}

	public static class Debug {
		public static bool isDebugBuild = true;
		public static void Log(object message) { Console.Error.WriteLine(message); }
	}

	/// <summary>
	/// Stand-in for the sign-in service (Game Center / Play Games): the local user's Authenticate succeeds;
	/// reports and opened UIs are recorded for the host. No server is reached.
	/// </summary>
	public static class Social {
		public class LocalUser {
			public bool authenticated;
			public void Authenticate(Action<bool> callback) { authenticated = true; callback?.Invoke(true); }
		}
		public static LocalUser localUser = new LocalUser();
		public static List<string> reported = new List<string>();
		public static void ReportScore(long score, string board, Action<bool> callback) {
			reported.Add("score " + score + " to " + board);
			callback?.Invoke(true);
		}
		public static void ReportProgress(string achievementID, double progress, Action<bool> callback) {
			reported.Add("achievement " + achievementID + " " + progress);
			callback?.Invoke(true);
		}
		public static void ShowLeaderboardUI() { reported.Add("leaderboard UI opened"); }
		public static void ShowAchievementsUI() { reported.Add("achievements UI opened"); }
	}
}
