// Stand-in for the Unity engine, written for this project: the object model. A destroyed object
// compares equal to null and is false as a bool, as in Unity; Instantiate clones a whole hierarchy.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {

	public class Object {
		string objectName;
		internal bool destroyed;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		internal virtual bool IsGone { get { return destroyed; } }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.IsGone; }

		public static implicit operator bool(Object o) { return !IsNull(o); }
		public static bool operator ==(Object a, Object b) { return IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object other) { return other is Object o ? this == o : other == null && IsNull(this); }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name; }

		public static void Destroy(Object obj) { Destroy(obj, 0); }

		public static void Destroy(Object obj, float t) {
			if (obj) Host.ScheduleDestroy(obj, t);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<Object, Object> copies = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject copy = CloneHierarchy(source, copies);
			copy.name = source.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in copies)
				if (pair.Key is Component && !(pair.Key is Transform)) CopyFields((Component)pair.Key, (Component)pair.Value, copies);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			copy.Register();
			return copies[original];
		}

		static GameObject CloneHierarchy(GameObject source, Dictionary<Object, Object> copies) {
			GameObject copy = new GameObject(source.name, false);
			copy.tag = source.tag;
			copies[source] = copy;
			copies[source.transform] = copy.transform;
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localRotation = source.transform.localRotation;
			copy.transform.localScale = source.transform.localScale;
			foreach (Component c in source.components)
				if (!(c is Transform)) copies[c] = copy.AddComponent(c.GetType());
			foreach (Transform child in source.transform.children)
				CloneHierarchy(child.gameObject, copies).transform.SetParentLocal(copy.transform);
			return copy;
		}

		// Scripts keep their public fields (what Unity serializes); the engine's own components keep
		// all their state. References into the cloned hierarchy point at the clones.
		static void CopyFields(Component from, Component to, Dictionary<Object, Object> copies) {
			bool script = from is MonoBehaviour;
			for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType) {
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					// Private script fields are skipped even when marked SerializeField, which
					// Unity would copy. A field holding an array or list is copied by reference,
					// so the clone and the original share one collection, where Unity gives the
					// clone its own copy.
					if ((script && !f.IsPublic) || (f.Attributes & FieldAttributes.NotSerialized) != 0) continue;
					object value = f.GetValue(from);
					if (value is Material m) value = new Material { color = m.color };
					else if (value is Object o && copies.ContainsKey(o)) value = copies[o];
					f.SetValue(to, value);
				}
			}
			if (from is Behaviour) ((Behaviour)to).enabled = ((Behaviour)from).enabled;
		}
	}

	public sealed class GameObject : Object {
		public string tag = "Untagged";
		internal readonly List<Component> components = new List<Component>();
		internal bool inScene;

		public Transform transform { get { return (Transform)components[0]; } }

		public GameObject(string name) : this(name, true) { }

		internal GameObject(string name, bool register) {
			this.name = name;
			AddComponent(typeof(Transform));
			if (register) Register();
		}

		internal void Register() {
			inScene = true;
			Host.scene.Add(this);
			foreach (Transform child in transform.children) child.gameObject.Register();
		}

		public Component AddComponent(Type type) {
			Component c = (Component)Activator.CreateInstance(type, true);
			c.owner = this;
			components.Add(c);
			return c;
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component GetComponent(Type type) { return components.Find(c => type.IsInstanceOfType(c)); }
		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
		public Component GetComponent(string type) { return components.Find(c => c.GetType().Name == type); }
		public Component[] GetComponents(Type type) { return components.FindAll(c => type.IsInstanceOfType(c)).ToArray(); }

		public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter>(); } }

		// A name, or a path such as "UpperBody/Burn1" that is matched from the end of the hierarchy.
		public static GameObject Find(string name) {
			string[] path = name.Split('/');
			foreach (GameObject go in Host.scene) {
				if (go.IsGone || go.name != path[path.Length - 1]) continue;
				Transform t = go.transform;
				int i = path.Length - 2;
				for (; i >= 0 && t.parent != null && t.parent.name == path[i]; i--) t = t.parent;
				if (i < 0) return go;
			}
			return null;
		}

		/// <summary>
		/// A tag that no object has gives an empty array here, unlike Unity, which throws when the
		/// tag is not defined.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag) {
			return Host.scene.FindAll(go => !go.IsGone && go.tag == tag).ToArray();
		}
	}

	public class Component : Object {
		internal GameObject owner;

		public GameObject gameObject { get { return owner; } }
		public Transform transform { get { return owner.transform; } }
		public string tag { get { return owner.tag; } set { owner.tag = value; } }
		public override string name { get { return owner.name; } set { owner.name = value; } }
		internal override bool IsGone { get { return destroyed || owner.destroyed; } }

		public T GetComponent<T>() where T : Component { return owner.GetComponent<T>(); }
		public Component GetComponent(string type) { return owner.GetComponent(type); }

		public Animation animation { get { return GetComponent<Animation>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Light light { get { return GetComponent<Light>(); } }
		public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool started;

		/// <summary>
		/// Writes to the console, where Unity's print goes to its log through Debug.Log.
		/// </summary>
		public static void print(object message) { Console.WriteLine(message); }

		public void StartCoroutine(System.Collections.IEnumerator routine) { Host.StartCoroutine(this, routine); }

		public void Invoke(string methodName, float time) { Host.Invoke(this, methodName, time); }
	}
}
