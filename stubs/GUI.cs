// Stand-in for the Unity engine, written for this project: the immediate-mode GUI and the editor's
// gizmos, recorded instead of drawn so the host can print what the screen shows. A button is
// clicked on the frame "mouse 0" goes down inside its rect (GUI y counts from the top).
using System.Collections.Generic;

namespace UnityEngine {

	public static class Screen {
		public static int width { get { return 1024; } }
		public static int height { get { return 768; } }
	}

	public class GUISkin : Object { }

	public class GUIStyle {
		public string name;
		public GUIStyle(string name) { this.name = name; }
		public static implicit operator GUIStyle(string name) { return new GUIStyle(name); }
		public override string ToString() { return name; }
	}

	public static class GUI {
		// Stand-in only: one entry per call in the last OnGUI pass.
		public class Record {
			public string kind, text, style;
			public Rect rect;
			public override string ToString() { return kind + " " + rect + " \"" + text + "\"" + (style == null ? "" : " " + style); }
		}

		public static readonly List<Record> drawn = new List<Record>();

		public static GUISkin skin { get; set; }

		static void Draw(string kind, Rect rect, string text, GUIStyle style) {
			drawn.Add(new Record { kind = kind, rect = rect, text = text, style = style == null ? null : style.name });
		}

		static bool Clicked(Rect rect) {
			return Input.GetKeyDown("mouse 0") && rect.Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y));
		}

		public static void Box(Rect position, string text) { Draw("Box", position, text, null); }
		public static void Box(Rect position, string text, GUIStyle style) { Draw("Box", position, text, style); }
		public static void Label(Rect position, string text) { Draw("Label", position, text, null); }
		public static void DrawTexture(Rect position, Texture image) { Draw("DrawTexture", position, image ? image.name : "", null); }

		public static bool Button(Rect position, string text) {
			Draw("Button", position, text, null);
			return Clicked(position);
		}

		public static bool Button(Rect position, Texture image, GUIStyle style) {
			Draw("Button", position, image ? image.name : "", style);
			return Clicked(position);
		}
	}

	public enum EventType { Repaint }

	// The stand-in's one OnGUI call a frame is the repaint pass.
	public class Event {
		public static readonly Event current = new Event();
		public EventType type = EventType.Repaint;
	}

	public static class Gizmos {
		// Stand-in only: what OnDrawGizmos drew, one line a call.
		public static readonly List<string> drawn = new List<string>();

		public static Color color { get; set; }

		public static void DrawRay(Vector3 from, Vector3 direction) { drawn.Add("Ray " + from + " " + direction + " " + color); }
		public static void DrawIcon(Vector3 center, string name) { drawn.Add("Icon " + center + " " + name); }
	}
}
