// Stand-in for the Unity engine, written for this project: the engine components the scripts use,
// as plain state (no rendering, no real sound). Played sounds are logged so the host can print them.
using System;
using System.Collections.Generic;

namespace UnityEngine {

	public class AnimationState {
		public float speed = 1;
	}

	public class Animation : Behaviour {
		[NonSerialized] Dictionary<string, AnimationState> states;
		public string playing;

		public AnimationState this[string name] {
			get {
				if (states == null) states = new Dictionary<string, AnimationState>();
				if (!states.ContainsKey(name)) states[name] = new AnimationState();
				return states[name];
			}
		}

		public void Play(string name) { playing = name; }
		public void CrossFade(string name) { playing = name; }
		/// <summary>
		/// Here IsPlaying stays true for the last played name indefinitely. Unity's turns false
		/// once a non-looping clip ends.
		/// </summary>
		public bool IsPlaying(string name) { return playing == name; }
	}

	public class AudioClip : Object {
		public AudioClip(string name) { this.name = name; }
	}

	public class AudioSource : Behaviour {
		float level = 1;

		public float volume { get { return level; } set { level = Mathf.Clamp(value, 0, 1); } }

		public void PlayOneShot(AudioClip clip) {
			if (clip) Host.sounds.Add(clip.name);
		}
	}

	public class ParticleEmitter : Component {
		public bool emit = true;
		public float minEmission;
		public float maxEmission;
	}

	public class LineRenderer : Component {
		public float startWidth = 1, endWidth = 1;

		public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
	}

	public class Light : Behaviour { }

	public class Material : Object {
		public Color color = Color.white;
	}

	public class Renderer : Component {
		public Material material = new Material();
	}

	public class Texture : Object {
		public int width, height;
	}

	public class Texture2D : Texture {
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public class Camera : Behaviour {
		public float fieldOfView = 60;

		public static Camera main {
			get {
				foreach (GameObject go in Host.scene) {
					Camera c = go.GetComponent<Camera>();
					if (c && c.enabled && go.tag == "MainCamera") return c;
				}
				return null;
			}
		}

		public Ray ScreenPointToRay(Vector3 position) {
			float tan = (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			float x = (2 * position.x / Screen.width - 1) * tan * Screen.width / Screen.height;
			float y = (2 * position.y / Screen.height - 1) * tan;
			return new Ray(transform.position, transform.TransformDirection(new Vector3(x, y, 1)));
		}
	}
}
