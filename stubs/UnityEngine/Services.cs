// Stand-in for the Unity engine's services: Time, Input, Screen, PlayerPrefs, Debug, Application,
// Social (the platform leaderboard) and Physics (no physics world here). Not the engine: plain
// replacements. Members marked "stand-in's own" are for the host, not Unity APIs.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine.SceneManagement {
	internal static class SceneManagementNamespace { }
}

namespace UnityEngine.UI {
	internal static class UINamespace { }
}

namespace UnityEngine {

	public static class Time {
		internal static double preciseTime;

		public static float time { get { return (float)preciseTime; } }
		public static float deltaTime { get; private set; }
		public static float timeScale { get; set; } = 1;
		public static int frameCount { get; private set; }

		internal static void advance(float unscaledDelta) {
			deltaTime = unscaledDelta * timeScale;
			preciseTime += deltaTime;
			frameCount++;
		}

		internal static void reset() {
			preciseTime = 0;
			deltaTime = 0;
			timeScale = 1;
			frameCount = 0;
		}
	}

	public enum KeyCode { None, LeftArrow, RightArrow, S }

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch {
		public TouchPhase phase { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
	}

	/// <summary>What the host sets lasts one frame.</summary>
	public static class Input {
		private static readonly List<KeyCode> keys = new List<KeyCode>();

		public static Touch[] touches { get; private set; } = new Touch[0];
		public static int touchCount { get { return touches.Length; } }

		public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }

		/// <summary>Stand-in's own: the key goes down in the next frame.</summary>
		public static void pressKey(KeyCode key) { keys.Add(key); }

		/// <summary>Stand-in's own: one finger for the next frame.</summary>
		public static void setTouch(Touch touch) { touches = new Touch[] { touch }; }

		internal static void clear() {
			keys.Clear();
			touches = new Touch[0];
		}
	}

	/// <summary>The host may set the size; the defaults are a phone held upright.</summary>
	public static class Screen {
		public static int width { get; set; } = 640;
		public static int height { get; set; } = 1136;
		public static float dpi { get; set; } = 326;
	}

	/// <summary>Kept in a text file, one "i|s key value" line a key, so a second start sees what the first saved.</summary>
	public static class PlayerPrefs {
		private static string file;
		private static Dictionary<string, int> ints;
		private static Dictionary<string, string> strings;

		/// <summary>Stand-in's own: the file; by default under the user's local application data.</summary>
		public static string path {
			get {
				return file ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "unity-stand-in", "PlayerPrefs.txt");
			}
			set {
				file = value;
				ints = null;
			}
		}

		private static void load() {
			if (ints != null) {
				return;
			}
			ints = new Dictionary<string, int>();
			strings = new Dictionary<string, string>();
			if (!File.Exists(path)) {
				return;
			}
			foreach (string line in File.ReadAllLines(path)) {
				string[] parts = line.Split('\t');
				if (parts.Length == 3 && parts[0] == "i") {
					ints[parts[1]] = int.Parse(parts[2]);
				} else if (parts.Length == 3) {
					strings[parts[1]] = parts[2];
				}
			}
		}

		private static void save() {
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, int> p in ints) {
				lines.Add("i\t" + p.Key + "\t" + p.Value);
			}
			foreach (KeyValuePair<string, string> p in strings) {
				lines.Add("s\t" + p.Key + "\t" + p.Value);
			}
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
			File.WriteAllLines(path, lines);
		}

		public static int GetInt(string key) {
			load();
			int v;
			return ints.TryGetValue(key, out v) ? v : 0;
		}

		public static void SetInt(string key, int value) {
			load();
			ints[key] = value;
			save();
		}

		public static string GetString(string key) {
			load();
			string v;
			return strings.TryGetValue(key, out v) ? v : string.Empty;
		}

		public static void SetString(string key, string value) {
			load();
			strings[key] = value;
			save();
		}

		public static void DeleteAll() {
			ints = new Dictionary<string, int>();
			strings = new Dictionary<string, string>();
			save();
		}
	}

	public static class Debug {
		public static void Log(object message) { Console.WriteLine(message); }
	}

	public static class Application {
		/// <summary>There is no renderer here: it logs the path it was asked for.</summary>
		public static void CaptureScreenshot(string filename, int superSize) {
			Debug.Log("screenshot " + filename + " x" + superSize);
		}
	}

	/// <summary>Stand-in for the platform leaderboard: keeps the best score per board and answers true.</summary>
	public static class Social {
		private static readonly Dictionary<string, long> best = new Dictionary<string, long>();

		public static void ReportScore(long score, string board, Action<bool> callback) {
			long old;
			if (!best.TryGetValue(board, out old) || score > old) {
				best[board] = score;
			}
			callback(true);
		}

		/// <summary>Stand-in's own: the best score reported to the board, or null.</summary>
		public static long? bestScore(string board) {
			long v;
			return best.TryGetValue(board, out v) ? v : (long?)null;
		}

		internal static void clear() { best.Clear(); }
	}

	public struct LayerMask {
		public int value;
		public static implicit operator int(LayerMask mask) { return mask.value; }
	}

	public struct RaycastHit {
		public Transform transform { get { return null; } }
		public Rigidbody rigidbody { get { return null; } }
	}

	/// <summary>No physics world: rays hit nothing and no collider overlaps.</summary>
	public static class Physics {
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance, int layerMask) {
			hit = new RaycastHit();
			return false;
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius) { return new Collider[0]; }
	}
}
