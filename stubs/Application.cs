// Stand-in for the Unity engine, written for this project: time, input, level loading, opened
// addresses and PlayerPrefs (a key=value text file in the working folder).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine {

	public static class Time {
		public static float timeScale = 1;
		public static float deltaTime { get; internal set; }
		public static float timeSinceLevelLoad { get; internal set; }
	}

	public static class Input {
		static readonly HashSet<string> held = new HashSet<string>(), before = new HashSet<string>();
		static float scroll;

		// Stand-in only: the host moves the mouse and holds or releases keys ("w", "mouse 0", ...).
		public static Vector3 mousePosition { get; set; }
		public static void SetKey(string name, bool down) { if (down) held.Add(name); else held.Remove(name); }
		public static void Scroll(float delta) { scroll = delta; }

		public static bool GetKey(string name) { return held.Contains(name); }
		public static bool GetKeyDown(string name) { return held.Contains(name) && !before.Contains(name); }
		public static bool GetKeyUp(string name) { return !held.Contains(name) && before.Contains(name); }
		public static float GetAxis(string axisName) { return axisName == "Mouse ScrollWheel" ? scroll : 0; }

		internal static void EndFrame() {
			before.Clear();
			before.UnionWith(held);
			scroll = 0;
		}
	}

	public static class Application {
		// Stand-in only: addresses opened since the host last cleared the list.
		public static readonly List<string> opened = new List<string>();

		public static string loadedLevelName { get; internal set; }

		public static void LoadLevel(string name) { Host.pendingLevel = name; }

		public static void OpenURL(string url) {
			Console.WriteLine("OpenURL " + url);
			opened.Add(url);
		}
	}

	public static class PlayerPrefs {
		// Stand-in only: where the values are kept.
		public static string path = "playerprefs.txt";

		static Dictionary<string, int> Read() {
			Dictionary<string, int> values = new Dictionary<string, int>();
			if (File.Exists(path))
				foreach (string line in File.ReadAllLines(path)) {
					int eq = line.IndexOf('=');
					if (eq > 0) values[line.Substring(0, eq)] = int.Parse(line.Substring(eq + 1));
				}
			return values;
		}

		public static int GetInt(string key) {
			int value;
			return Read().TryGetValue(key, out value) ? value : 0;
		}

		public static void SetInt(string key, int value) {
			Dictionary<string, int> values = Read();
			values[key] = value;
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, int> pair in values) lines.Add(pair.Key + "=" + pair.Value);
			File.WriteAllLines(path, lines);
		}
	}
}
