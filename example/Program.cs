using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The start: does the host's part that Unity does for the game. It builds level "logo", then reads
/// one command a line from stdin and runs frames of 1/60 s.
/// </summary>
public static class Program {

	public static void Main() {
		Begin();
		string line;
		while ((line = Console.ReadLine()) != null) Execute(line, Console.Out);
	}

	public static void Begin() {
		// Invariant culture makes float.Parse and the ToString formats use '.' on any machine.
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		Host.levelBuilder = Levels.Build;
		// The mouse starts at the screen centre until a mouse or click command moves it.
		Input.mousePosition = new Vector3(Screen.width / 2, Screen.height / 2, 0);
		Host.LoadLevel("logo");
	}

	public static void Execute(string line, TextWriter output) {
		// '#' starts a comment to the end of the line. Blank and comment-only lines do nothing.
		int hash = line.IndexOf('#');
		string[] words = (hash < 0 ? line : line.Substring(0, hash)).Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return;
		// Multi-word arguments are rejoined with single spaces, so "hold left shift" holds the key
		// "left shift".
		string rest = string.Join(" ", words, 1, words.Length - 1);
		switch (words[0]) {
			case "load": Host.LoadLevel(rest); break;
			case "hold": Input.SetKey(rest, true); break;
			case "release": Input.SetKey(rest, false); break;
			case "mouse": Input.mousePosition = new Vector3(float.Parse(words[1]), float.Parse(words[2]), 0); break;
			case "scroll": Input.Scroll(float.Parse(rest)); break;
			// A count of zero or less runs no frames.
			case "frames": for (int i = int.Parse(rest); i > 0; i--) Host.Frame(); break;
			case "seed": UnityEngine.Random.seed = int.Parse(rest); break;
			// The press and the release each get a frame, so scripts see the button go down and
			// then come up. An optional x and y move the mouse first.
			case "click":
				if (words.Length == 3) Input.mousePosition = new Vector3(float.Parse(words[1]), float.Parse(words[2]), 0);
				Input.SetKey("mouse 0", true);
				Host.Frame();
				Input.SetKey("mouse 0", false);
				Host.Frame();
				break;
			case "set": Set(words[1], words[2], words[3], words[4]); break;
			case "gizmos": foreach (string drawn in Host.DrawGizmos()) output.WriteLine("  " + drawn); break;
			case "show": Show(rest, output); break;
			default: output.WriteLine("unknown command: " + line); break;
		}
	}

	// As the editor's inspector would: any field of a script on a named object of the level.
	static void Set(string objectName, string component, string field, string value) {
		GameObject go = GameObject.Find(objectName);
		Component script = go == null ? null : go.GetComponent(component);
		// Unlike Levels.Set, this also reaches non-public fields. Convert.ChangeType handles only
		// convertible types such as int, float, bool and string.
		FieldInfo f = script == null ? null : script.GetType().GetField(field, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
		if (f == null) throw new ArgumentException("no " + objectName + " " + component + "." + field);
		f.SetValue(script, Convert.ChangeType(value, f.FieldType, CultureInfo.InvariantCulture));
	}

	static void Show(string filter, TextWriter output) {
		output.WriteLine("level " + Application.loadedLevelName + ", " + Time.timeSinceLevelLoad.ToString("0.00") + " s, timeScale " + Time.timeScale.ToString("0.##"));
		foreach (GUI.Record drawn in GUI.drawn) output.WriteLine("  gui " + drawn);
		output.WriteLine("  sounds: " + Runs(Host.sounds));
		foreach (string url in Application.opened) output.WriteLine("  opened " + url);
		// Cleared after printing, so each show lists only the sounds and URLs since the previous
		// one.
		Host.sounds.Clear();
		Application.opened.Clear();
		foreach (GameObject go in Host.Objects()) {
			// An empty filter matches every object.
			if (!go.name.Contains(filter)) continue;
			output.WriteLine("  " + go.name + " [" + go.tag + "] " + go.transform.position + " rotation " + go.transform.eulerAngles);
			foreach (Component c in go.GetComponents(typeof(Component))) {
				string state = c is MonoBehaviour ? Fields(c) : State(c);
				if (state != null) output.WriteLine("    " + c.GetType().Name + ":" + state);
			}
		}
	}

	/// <summary>
	/// Collapses runs of equal names: ["a", "a", "b"] gives "a x2, b".
	/// </summary>
	static string Runs(List<string> names) {
		string text = "";
		for (int i = 0, n; i < names.Count; i += n) {
			for (n = 1; i + n < names.Count && names[i + n] == names[i]; n++) { }
			text += (i > 0 ? ", " : "") + names[i] + (n > 1 ? " x" + n : "");
		}
		return text;
	}

	// The engine components' state that the scripts set, as the inspector shows it.
	static string State(Component c) {
		if (c is ParticleEmitter emitter) return " emit=" + emitter.emit;
		if (c is Animation animation) return " playing=" + (animation.playing ?? "null");
		if (c is Light light) return " enabled=" + light.enabled;
		if (c is AudioSource audio) return " volume=" + audio.volume.ToString("0.###");
		if (c is Renderer renderer) return " alpha=" + renderer.material.color.a.ToString("0.###");
		if (c is LineRenderer line) return " startWidth=" + line.startWidth.ToString("0.###") + " endWidth=" + line.endWidth.ToString("0.###");
		return null;
	}

	static string Fields(Component script) {
		string text = "";
		// DeclaredOnly lists only the script class's own fields, not inherited ones.
		foreach (FieldInfo f in script.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)) {
			object value = f.GetValue(script);
			// A destroyed Unity object converts to false and prints as "null".
			text += " " + f.Name + "=" + (value is float ? ((float)value).ToString("0.###") : value is UnityEngine.Object ? ((UnityEngine.Object)value ? value.ToString() : "null") : value ?? "null");
		}
		return text;
	}
}
