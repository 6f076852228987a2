// Stand-in for the Unity engine (UnityEngine): Rigidbody, Collider, BoxCollider, Collision, Ray, RaycastHit and
// Physics (gravity, forces, axis-aligned box contacts and landings, raycasts).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Rigidbody : Component
	{
		public bool useGravity = true;
		public float mass = 1f;
		public Vector3 velocity;
		internal Vector3 m_force;
		[SerializeField] bool m_kinematic;

		// Turning kinematic drops the motion the body had.
		public bool isKinematic
		{
			get { return m_kinematic; }
			set { m_kinematic = value; if (value) { velocity = Vector3.zero; m_force = Vector3.zero; } }
		}

		// ForceMode.Force: applied over the next fixed step as v += F / m * dt.
		public void AddForce(Vector3 force) { if (!m_kinematic) m_force += force; }
	}

	public class Collider : Component
	{
		static int s_next_id;
		internal readonly int m_id = ++s_next_id;
		public bool enabled = true;
		public bool isTrigger;

		// The Rigidbody on this object or the nearest parent holding one.
		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody body = t.GetComponent<Rigidbody>();
					if (body != null) return body;
				}
				return null;
			}
		}

		// World-space axis-aligned box; rotation is ignored.
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		public override Bounds bounds
		{
			get
			{
				Vector3 s = Vector3.Scale(size, transform.lossyScale);
				return new Bounds(transform.TransformPoint(center), new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)));
			}
		}
	}

	public class Collision
	{
		public Collider collider { get; internal set; }
		public GameObject gameObject { get { return collider.gameObject; } }
	}

	public struct Ray
	{
		Vector3 m_origin, m_direction;
		public Ray(Vector3 origin, Vector3 direction) { m_origin = origin; m_direction = direction.normalized; }
		public Vector3 origin { get { return m_origin; } set { m_origin = value; } }
		public Vector3 direction { get { return m_direction; } set { m_direction = value.normalized; } }
		public Vector3 GetPoint(float distance) { return m_origin + m_direction * distance; }
		public override string ToString() { return "Origin: " + m_origin + ", Dir: " + m_direction; }
	}

	public struct RaycastHit
	{
		public Vector3 point { get; internal set; }
		public float distance { get; internal set; }
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
		const float kTouch = 1e-5f;

		// pairs of collider ids in contact after the last step
		static HashSet<long> s_contacts = new HashSet<long>();

		// FindObjectsOfType already keeps to live objects active in the hierarchy.
		static List<Collider> LiveColliders()
		{
			List<Collider> list = new List<Collider>(Object.FindObjectsOfType<Collider>());
			list.RemoveAll(c => !c.enabled);
			return list;
		}

		static bool Overlap(Bounds a, Bounds b)
		{
			Vector3 amin = a.min, amax = a.max, bmin = b.min, bmax = b.max;
			return amin.x <= bmax.x + kTouch && amax.x >= bmin.x - kTouch
				&& amin.y <= bmax.y + kTouch && amax.y >= bmin.y - kTouch
				&& amin.z <= bmax.z + kTouch && amax.z >= bmin.z - kTouch;
		}

		// Called once per fixed step, after the FixedUpdate messages.
		internal static void Simulate(float step)
		{
			List<Collider> colliders = LiveColliders();
			List<Rigidbody> bodies = colliders.ConvertAll(c => c.attachedRigidbody);
			foreach (Rigidbody body in Object.FindObjectsOfType<Rigidbody>())
			{
				if (body.isKinematic) continue;
				List<Collider> own = new List<Collider>();
				List<Bounds> before = new List<Bounds>();
				for (int k = 0; k < colliders.Count; k++)
					if (!colliders[k].isTrigger && bodies[k] == body) { own.Add(colliders[k]); before.Add(colliders[k].bounds); }

				Vector3 accel = body.m_force / body.mass;
				if (body.useGravity) accel += gravity;
				body.m_force = Vector3.zero;
				body.velocity += accel * step;
				body.transform.position += body.velocity * step;
				if (body.velocity.y >= 0) continue;

				// Landing: a box that was above a solid box and now overlaps it is put back on its top.
				float lift = 0;
				for (int i = 0; i < own.Count; i++)
				{
					Bounds now = own[i].bounds;
					for (int k = 0; k < colliders.Count; k++)
					{
						if (colliders[k].isTrigger || bodies[k] == body) continue;
						Bounds b = colliders[k].bounds;
						if (Overlap(now, b) && before[i].min.y >= b.max.y - kTouch)
							lift = Math.Max(lift, b.max.y - now.min.y);
					}
				}
				if (lift > 0)
				{
					body.transform.position += new Vector3(0, lift, 0);
					Vector3 v = body.velocity;
					v.y = 0;
					body.velocity = v;
				}
			}

			// Contacts: enter messages on the first overlap of a pair.
			List<Bounds> boxes = colliders.ConvertAll(c => c.bounds);
			HashSet<long> contacts = new HashSet<long>();
			List<Collider[]> entered = new List<Collider[]>();
			for (int i = 0; i < colliders.Count; i++)
			{
				for (int j = i + 1; j < colliders.Count; j++)
				{
					Collider a = colliders[i], b = colliders[j];
					Rigidbody ra = bodies[i], rb = bodies[j];
					if (ra == null && rb == null) continue;
					if (ra != null && ra == rb) continue;
					bool trigger = a.isTrigger || b.isTrigger;
					if (!trigger && (ra == null || ra.isKinematic) && (rb == null || rb.isKinematic)) continue;
					if (!Overlap(boxes[i], boxes[j])) continue;
					long key = a.m_id < b.m_id ? ((long)a.m_id << 32) | (uint)b.m_id : ((long)b.m_id << 32) | (uint)a.m_id;
					contacts.Add(key);
					if (!s_contacts.Contains(key)) entered.Add(new Collider[] { a, b });
				}
			}
			s_contacts = contacts;

			foreach (Collider[] pair in entered)
			{
				bool trigger = pair[0].isTrigger || pair[1].isTrigger;
				Send(pair[0], pair[1], trigger);
				Send(pair[1], pair[0], trigger);
			}
		}

		// Sends to the collider's object and, when the body sits on a parent, to the body's object too.
		static void Send(Collider self, Collider other, bool trigger)
		{
			if (self == null || other == null) return;
			object arg = other;
			if (!trigger) { Collision c = new Collision(); c.collider = other; arg = c; }
			string message = trigger ? "OnTriggerEnter" : "OnCollisionEnter";
			GameObject go = self.gameObject;
			Rigidbody body = self.attachedRigidbody;
			go.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
			if (body != null && body.gameObject != go)
				body.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
		{
			return Raycast(ray, out hitInfo, distance, -1);
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
		{
			hitInfo = new RaycastHit();
			bool found = false;
			foreach (Collider c in LiveColliders())
			{
				if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
				float t;
				if (!RayBox(ray, c.bounds, out t) || t > distance) continue;
				if (found && t >= hitInfo.distance) continue;
				found = true;
				hitInfo = new RaycastHit { point = ray.GetPoint(t), distance = t };
			}
			return found;
		}

		// Slab test; t is the entry distance (0 when the origin is inside).
		static bool RayBox(Ray ray, Bounds box, out float t)
		{
			float tmin = 0, tmax = float.PositiveInfinity;
			Vector3 o = ray.origin, d = ray.direction, lo = box.min, hi = box.max;
			t = 0;
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(d[i]) < 1e-12f)
				{
					if (o[i] < lo[i] || o[i] > hi[i]) return false;
					continue;
				}
				float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
				if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
				tmin = Math.Max(tmin, t1);
				tmax = Math.Min(tmax, t2);
				if (tmin > tmax) return false;
			}
			t = tmin;
			return true;
		}
	}
}
