// Stand-in for the Unity engine, written for this project: plain physics. Rigidbodies move by their
// velocity under gravity; colliders are axis-aligned boxes; a moving body's box that starts to
// overlap another box sends OnCollisionEnter to both objects; Raycast tests the boxes.
using System;
using System.Collections.Generic;

namespace UnityEngine {

	public enum ForceMode { Force, Impulse }

	public class Rigidbody : Component {
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public float mass = 1;
		public bool useGravity = true;
		public bool isKinematic;

		public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }

		public void AddForce(Vector3 force, ForceMode mode) {
			velocity += force * (mode == ForceMode.Force ? Time.deltaTime : 1) / mass;
		}

		/// <summary>
		/// The position is ignored, so no spin is added; Unity also applies the torque that an
		/// off-centre force produces.
		/// </summary>
		public void AddForceAtPosition(Vector3 force, Vector3 position) { AddForce(force); }

		/// <summary>
		/// The torque is divided by mass here; Unity divides it by the body's inertia tensor.
		/// </summary>
		public void AddTorque(Vector3 torque) { angularVelocity += torque * Time.deltaTime / mass; }

		public void Sleep() { velocity = Vector3.zero; angularVelocity = Vector3.zero; }
	}

	public class Collider : Component { }

	public class BoxCollider : Collider {
		public Vector3 center;
		public Vector3 size = Vector3.one;

		internal void Bounds(out Vector3 min, out Vector3 max) {
			Vector3 c = transform.TransformPoint(center), s = Vector3.Scale(size, transform.lossyScale);
			Vector3 half = new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)) * 0.5f;
			min = c - half;
			max = c + half;
		}
	}

	public struct RaycastHit {
		public Vector3 point;
		public Collider collider;
		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}

	public struct ContactPoint {
		public Vector3 point;
		public Vector3 normal;
	}

	public class Collision {
		public Collider collider;
		public ContactPoint[] contacts;
		public Transform transform { get { return collider.transform; } }
	}

	public static class Physics {
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
		static HashSet<(BoxCollider, BoxCollider)> touching = new HashSet<(BoxCollider, BoxCollider)>();

		static List<BoxCollider> Boxes() {
			List<BoxCollider> boxes = new List<BoxCollider>();
			foreach (GameObject go in Host.scene)
				foreach (Component c in go.components)
					if (c is BoxCollider b && b) boxes.Add(b);
			return boxes;
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance) {
			RaycastHit hit;
			return Raycast(origin, direction, out hit, maxDistance);
		}

		// The nearest box along the ray, leaving out boxes that hold the ray's origin.
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance) {
			hitInfo = new RaycastHit();
			Vector3 d = direction.normalized;
			float best = maxDistance;
			foreach (BoxCollider box in Boxes()) {
				Vector3 min, max;
				box.Bounds(out min, out max);
				float near = 0, far = float.MaxValue;
				bool inside = true, miss = false;
				for (int axis = 0; axis < 3; axis++) {
					float o = axis == 0 ? origin.x : axis == 1 ? origin.y : origin.z;
					float v = axis == 0 ? d.x : axis == 1 ? d.y : d.z;
					float lo = axis == 0 ? min.x : axis == 1 ? min.y : min.z;
					float hi = axis == 0 ? max.x : axis == 1 ? max.y : max.z;
					if (o < lo || o > hi) inside = false;
					if (Math.Abs(v) < 1e-9f) { if (o < lo || o > hi) miss = true; continue; }
					float t1 = (lo - o) / v, t2 = (hi - o) / v;
					near = Math.Max(near, Math.Min(t1, t2));
					far = Math.Min(far, Math.Max(t1, t2));
				}
				if (inside || miss || near > far || near > best) continue;
				best = near;
				hitInfo = new RaycastHit { point = origin + d * near, collider = box };
			}
			return hitInfo.collider != null;
		}

		internal static void Step() {
			float dt = Time.deltaTime;
			foreach (GameObject go in Host.scene.ToArray()) {
				Rigidbody body = go.GetComponent<Rigidbody>();
				if (body == null || body.isKinematic) continue;
				if (body.useGravity) body.velocity += gravity * dt;
				go.transform.position += body.velocity * dt;
				if (body.angularVelocity.magnitude > 0) go.transform.Rotate(body.angularVelocity * (Mathf.Rad2Deg * dt), Space.World);
			}
			List<BoxCollider> boxes = Boxes();
			HashSet<(BoxCollider, BoxCollider)> now = new HashSet<(BoxCollider, BoxCollider)>();
			for (int i = 0; i < boxes.Count; i++)
				for (int j = i + 1; j < boxes.Count; j++) {
					BoxCollider a = boxes[i], b = boxes[j];
					Rigidbody ra = a.GetComponent<Rigidbody>(), rb = b.GetComponent<Rigidbody>();
					bool moving = (ra != null && !ra.isKinematic) || (rb != null && !rb.isKinematic);
					if (!moving || a.transform.root == b.transform.root) continue;
					Vector3 amin, amax, bmin, bmax;
					a.Bounds(out amin, out amax);
					b.Bounds(out bmin, out bmax);
					if (amax.x < bmin.x || bmax.x < amin.x || amax.y < bmin.y || bmax.y < amin.y || amax.z < bmin.z || bmax.z < amin.z) continue;
					now.Add((a, b));
					if (touching.Contains((a, b))) continue;
					Vector3 point = (new Vector3(Math.Max(amin.x, bmin.x), Math.Max(amin.y, bmin.y), Math.Max(amin.z, bmin.z)) + new Vector3(Math.Min(amax.x, bmax.x), Math.Min(amax.y, bmax.y), Math.Min(amax.z, bmax.z))) * 0.5f;
					Vector3 normal = ((amin + amax) - (bmin + bmax)).normalized;
					// An overlap only raises the message: the boxes are not pushed apart or
					// slowed, unlike Unity, which resolves the contact.
					Host.Send(a.gameObject, "OnCollisionEnter", new Collision { collider = b, contacts = new[] { new ContactPoint { point = point, normal = normal } } });
					Host.Send(b.gameObject, "OnCollisionEnter", new Collision { collider = a, contacts = new[] { new ContactPoint { point = point, normal = -normal } } });
				}
			touching = now;
		}
	}
}
