// Stand-in for the Unity engine: a plain physics of rigid bodies and box colliders (a sphere by its
// radius) in world space, with collision and trigger messages and ray casts.
using System.Linq;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ForceMode { Force, Impulse }

	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity;
		public float mass = 1;
		public bool useGravity = true;
		internal Vector3 force;

		public void AddForce(Vector3 f, ForceMode mode = ForceMode.Force)
		{
			if (mode == ForceMode.Impulse) velocity += f / mass;
			else force += f;
		}

		/// <summary>Pushes the body away from position, the force falling off to nothing at radius.</summary>
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius)
		{
			Vector3 away = transform.position - explosionPosition;
			if (away.magnitude < explosionRadius)
				AddForce(away.normalized * (explosionForce * (1 - away.magnitude / explosionRadius)));
		}
	}

	public class Collider : Component
	{
		public bool isTrigger;
		internal Vector3 center { get { return transform.position; } }
		internal virtual Vector3 extents
		{
			get { Vector3 s = transform.lossyScale; return new Vector3(System.Math.Abs(s.x), System.Math.Abs(s.y), System.Math.Abs(s.z)) * 0.5f; }
		}
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;
		internal override Vector3 extents
		{
			get { Vector3 e = base.extents * 2 * radius; float r = System.Math.Max(e.x, System.Math.Max(e.y, e.z)); return new Vector3(r, r, r); }
		}
	}

	public class Collision
	{
		public Collider collider;
	}

	public struct RaycastHit
	{
		public Collider collider;
		public float distance;
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
		const float contact = 0.01f;
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>(), inside = new HashSet<(Collider, Collider)>();

		internal static void Clear() { touching.Clear(); inside.Clear(); }

		/// <summary>How far the two boxes reach into each other on each axis (negative: apart).</summary>
		static Vector3 Overlap(Collider a, Collider b)
		{
			Vector3 d = a.center - b.center, r = a.extents + b.extents;
			return new Vector3(r.x - System.Math.Abs(d.x), r.y - System.Math.Abs(d.y), r.z - System.Math.Abs(d.z));
		}

		static float Least(Vector3 v) { return System.Math.Min(v.x, System.Math.Min(v.y, v.z)); }

		/// <summary>Moves the bodies, pushes them out of solid colliders, and sends OnCollisionEnter and
		/// Exit on touching and leaving, OnTriggerEnter once on entering a trigger, to both objects.</summary>
		internal static void Step(float dt)
		{
			Collider[] all = Engine.Live().OfType<Collider>().ToArray();
			var touchNow = new HashSet<(Collider, Collider)>();
			var insideNow = new HashSet<(Collider, Collider)>();
			foreach (Rigidbody body in Engine.Live().OfType<Rigidbody>().ToArray())
			{
				if (body.useGravity) body.velocity += gravity * dt;
				body.velocity += body.force * (dt / body.mass);
				body.force = Vector3.zero;
				body.transform.position += body.velocity * dt;
				// Only the z part of angularVelocity turns the body in this stub, and nothing
				// slows the spin, unlike Unity, which integrates all three axes and applies
				// angularDrag.
				body.transform.Rotate(new Vector3(0, 0, body.angularVelocity.z * dt * 180 / Mathf.PI));
				Collider own = body.GetComponent<Collider>();
				if (own is null) continue;
				foreach (Collider other in all)
				{
					if (ReferenceEquals(other.gameObject, body.gameObject)) continue;
					Vector3 o = Overlap(own, other);
					if (other.isTrigger || own.isTrigger)
					{
						if (Least(o) > 0) insideNow.Add((own, other));
						continue;
					}
					if (Least(o) > 0)
					{
						int axis = o.x <= o.y && o.x <= o.z ? 0 : o.y <= o.z ? 1 : 2;
						float side = own.center[axis] < other.center[axis] ? -1 : 1;
						Vector3 p = body.transform.position, v = body.velocity;
						p[axis] += side * o[axis];
						if (v[axis] * side < 0) v[axis] = 0;
						body.transform.position = p;
						body.velocity = v;
						o = Overlap(own, other);
					}
					if (Least(o) > -contact) touchNow.Add((own, other));
				}
			}
			foreach (var pair in touchNow.Where(p => !touching.Contains(p)).ToArray()) Tell(pair, "OnCollisionEnter", true);
			foreach (var pair in touching.Where(p => !touchNow.Contains(p)).ToArray()) Tell(pair, "OnCollisionExit", true);
			// No OnCollisionStay, OnTriggerStay or OnTriggerExit is ever sent here, while Unity
			// sends all three.
			foreach (var pair in insideNow.Where(p => !inside.Contains(p)).ToArray()) Tell(pair, "OnTriggerEnter", false);
			touching = touchNow;
			inside = insideNow;
		}

		static void Tell((Collider, Collider) pair, string message, bool collision)
		{
			pair.Item1.gameObject.SendMessage(message, collision ? new Collision { collider = pair.Item2 } : (object)pair.Item2, SendMessageOptions.DontRequireReceiver);
			pair.Item2.gameObject.SendMessage(message, collision ? new Collision { collider = pair.Item1 } : (object)pair.Item1, SendMessageOptions.DontRequireReceiver);
		}

		/// <summary>The nearest collider that the ray meets, skipping any that it starts inside.</summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
		{
			hitInfo = new RaycastHit { distance = float.MaxValue };
			direction = direction.normalized;
			foreach (Collider c in Engine.Live().OfType<Collider>())
			{
				Vector3 low = c.center - c.extents, high = c.center + c.extents;
				float enter = float.MinValue, leave = float.MaxValue;
				for (int k = 0; k < 3; k++)
				{
					if (direction[k] == 0)
					{
						if (origin[k] < low[k] || origin[k] > high[k]) leave = float.MinValue;
						continue;
					}
					float t1 = (low[k] - origin[k]) / direction[k], t2 = (high[k] - origin[k]) / direction[k];
					enter = System.Math.Max(enter, System.Math.Min(t1, t2));
					leave = System.Math.Min(leave, System.Math.Max(t1, t2));
				}
				if (enter > 0 && enter <= leave && enter < hitInfo.distance)
					hitInfo = new RaycastHit { collider = c, distance = enter };
			}
			return !(hitInfo.collider is null);
		}
	}
}
