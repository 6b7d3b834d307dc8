// Stand-in for the Unity engine: plain physics. Velocity moves bodies, boxes overlap as world AABBs, no gravity;
// the only collision response moves a body out of a still collider; trigger and collision events as Unity sends them.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace UnityEngine
{
	[Flags]
	public enum RigidbodyConstraints
	{
		None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8,
		FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64,
		FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity;
		public float mass = 1;
		public bool useGravity = true;
		public RigidbodyConstraints constraints;

		public void AddForce(Vector3 force) => velocity += force * (Time.fixedDeltaTime / mass);
		/// <summary>
		/// Torque is divided by mass here; Unity divides it by the body's inertia tensor, which
		/// depends on the shape of its colliders.
		/// </summary>
		public void AddTorque(Vector3 torque) => angularVelocity += torque * (Time.fixedDeltaTime / mass);
		public void AddForceAtPosition(Vector3 force, Vector3 position)
		{
			AddForce(force);
			AddTorque(Vector3.Cross(position - transform.position, force));
		}

		internal void Move(float dt)
		{
			var c = constraints;
			if ((c & RigidbodyConstraints.FreezePositionX) != 0) velocity.x = 0;
			if ((c & RigidbodyConstraints.FreezePositionY) != 0) velocity.y = 0;
			if ((c & RigidbodyConstraints.FreezePositionZ) != 0) velocity.z = 0;
			if ((c & RigidbodyConstraints.FreezeRotationX) != 0) angularVelocity.x = 0;
			if ((c & RigidbodyConstraints.FreezeRotationY) != 0) angularVelocity.y = 0;
			if ((c & RigidbodyConstraints.FreezeRotationZ) != 0) angularVelocity.z = 0;
			var t = transform;
			// No drag is applied, so velocities last until changed; Unity slows bodies by drag and
			// angularDrag, the latter 0.05 by default.
			if (velocity.sqrMagnitude > 0) t.position += velocity * dt;
			float w = angularVelocity.magnitude;
			// Angular velocity has no limit here; Unity caps it at the body's maxAngularVelocity,
			// 7 radians per second by default.
			if (w > 0) t.rotation = Quaternion.AngleAxis(w * dt * Mathf.Rad2Deg, angularVelocity) * t.rotation;
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		internal virtual Vector3 boxCenter => Vector3.zero;
		internal virtual Vector3 boxSize => Vector3.one;

		public Rigidbody attachedRigidbody
		{
			get
			{
				for (var t = transform; !(t is null); t = t.parentT)
				{
					foreach (var x in t.go.components)
						if (x is Rigidbody r && !r.destroyed) return r;
				}
				return null;
			}
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
		internal override Vector3 boxCenter => center;
		internal override Vector3 boxSize => size;
	}

	public struct ContactPoint
	{
		public Vector3 point, normal;
	}

	public class Collision
	{
		public Collider collider;
		public GameObject gameObject;
		public ContactPoint[] contacts;
	}

	public static class LayerMask
	{
		static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "", "", "",
			"AICar", "ChangeRoadCol", "LoadPathCol", "LoadPathColReverse", "PlayerCar", "Wall", "sky" };
		public static int NameToLayer(string layerName) => Array.IndexOf(names, layerName);
	}

	public static class Physics
	{
		struct Box { public Collider c; public Rigidbody rb; public Vector3 min, max; }
		struct Pair { public Collider a, b; public Vector3 point, normal; }

		internal static readonly List<Rigidbody> bodies = new List<Rigidbody>();
		internal static readonly List<Collider> colliders = new List<Collider>();
		static readonly bool[,] ignoredLayers = new bool[32, 32];
		static readonly HashSet<long> ignoredPairs = new HashSet<long>();
		static readonly List<Box> moving = new List<Box>(), still = new List<Box>();
		static Dictionary<long, Pair> touching = new Dictionary<long, Pair>(), touchingNow = new Dictionary<long, Pair>();

		public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore = true)
		{
			if (ignore) ignoredPairs.Add(Key(collider1, collider2)); else ignoredPairs.Remove(Key(collider1, collider2));
		}
		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true) =>
			ignoredLayers[layer1, layer2] = ignoredLayers[layer2, layer1] = ignore;

		static long Key(Collider a, Collider b) => a.id < b.id ? ((long)a.id << 32) | (uint)b.id : ((long)b.id << 32) | (uint)a.id;

		internal static void Reset()
		{
			bodies.Clear(); colliders.Clear(); ignoredPairs.Clear(); touching.Clear(); touchingNow.Clear();
			Array.Clear(ignoredLayers);
		}

		static bool Live(Collider c) => !c.destroyed && c.enabled && c.go.activeH;

		internal static void Simulate(float dt)
		{
			foreach (var rb in bodies)
				if (!rb.destroyed && rb.go.activeH) rb.Move(dt);
			moving.Clear();
			still.Clear();
			foreach (var c in colliders)
			{
				if (!Live(c)) continue;
				var t = c.transform;
				Quaternion q = t.rotation;
				Vector3 centre = t.TransformPoint(c.boxCenter), h = Vector3.Scale(c.boxSize, t.lossyScale) * 0.5f;
				float xx = q.x * q.x, yy = q.y * q.y, zz = q.z * q.z, xy = q.x * q.y, xz = q.x * q.z, yz = q.y * q.z, wx = q.w * q.x, wy = q.w * q.y, wz = q.w * q.z;
				var e = new Vector3(
					Math.Abs((1 - 2 * (yy + zz)) * h.x) + Math.Abs(2 * (xy - wz) * h.y) + Math.Abs(2 * (xz + wy) * h.z),
					Math.Abs(2 * (xy + wz) * h.x) + Math.Abs((1 - 2 * (xx + zz)) * h.y) + Math.Abs(2 * (yz - wx) * h.z),
					Math.Abs(2 * (xz - wy) * h.x) + Math.Abs(2 * (yz + wx) * h.y) + Math.Abs((1 - 2 * (xx + yy)) * h.z));
				var box = new Box { c = c, rb = c.attachedRigidbody, min = centre - e, max = centre + e };
				(box.rb is null ? still : moving).Add(box);
			}
			touchingNow.Clear();
			var m = CollectionsMarshal.AsSpan(moving);
			var s = CollectionsMarshal.AsSpan(still);
			for (int i = 0; i < m.Length; i++)
			{
				for (int j = i + 1; j < m.Length; j++) if (!ReferenceEquals(m[i].rb, m[j].rb)) Test(ref m[i], in m[j]);
				for (int j = 0; j < s.Length; j++) Test(ref m[i], in s[j]);
			}
			foreach (var kv in touchingNow)
				Send(kv.Value, touching.ContainsKey(kv.Key) ? 1 : 0);
			foreach (var kv in touching)
				if (!touchingNow.ContainsKey(kv.Key) && Live(kv.Value.a) && Live(kv.Value.b)) Send(kv.Value, 2);
			(touching, touchingNow) = (touchingNow, touching);
		}

		static void Test(ref Box a, in Box b)
		{
			if (a.min.x >= b.max.x || b.min.x >= a.max.x || a.min.y >= b.max.y || b.min.y >= a.max.y || a.min.z >= b.max.z || b.min.z >= a.max.z) return;
			if (ignoredLayers[a.c.go.layer, b.c.go.layer]) return;
			long k = Key(a.c, b.c);
			if (ignoredPairs.Contains(k)) return;
			// One contact at the centre of the overlap; the normal along the axis of least penetration, towards a.
			Vector3 lo = new Vector3(Math.Max(a.min.x, b.min.x), Math.Max(a.min.y, b.min.y), Math.Max(a.min.z, b.min.z));
			Vector3 hi = new Vector3(Math.Min(a.max.x, b.max.x), Math.Min(a.max.y, b.max.y), Math.Min(a.max.z, b.max.z));
			Vector3 d = hi - lo, ca = a.min + a.max - b.min - b.max;
			var n = d.x <= d.y && d.x <= d.z ? new Vector3(Mathf.Sign(ca.x), 0, 0)
				: d.y <= d.z ? new Vector3(0, Mathf.Sign(ca.y), 0) : new Vector3(0, 0, Mathf.Sign(ca.z));
			touchingNow[k] = new Pair { a = a.c, b = b.c, point = (lo + hi) * 0.5f, normal = n };
			if (a.c.isTrigger || b.c.isTrigger || !(b.rb is null)) return;
			// A body leaves a still collider the shortest way along x or z, to a skin of 0.01 inside it.
			float px = b.max.x - a.min.x, nx = a.max.x - b.min.x, pz = b.max.z - a.min.z, nz = a.max.z - b.min.z;
			float least = Math.Min(Math.Min(px, nx), Math.Min(pz, nz)), by = Math.Max(0, least - 0.01f);
			Vector3 push = least == px ? new Vector3(by, 0, 0) : least == nx ? new Vector3(-by, 0, 0)
				: least == pz ? new Vector3(0, 0, by) : new Vector3(0, 0, -by);
			a.rb.transform.position += push;
			a.min += push;
			a.max += push;
		}

		// kind: 0 enter, 1 stay, 2 exit
		static void Send(Pair p, int kind)
		{
			if (p.a.isTrigger || p.b.isTrigger)
			{
				SendTrigger(p.a, p.b, kind);
				SendTrigger(p.b, p.a, kind);
			}
			else
			{
				var none = new ContactPoint[0];
				SendCollision(p.a, p.b, kind == 2 ? none : new[] { new ContactPoint { point = p.point, normal = p.normal } }, kind);
				SendCollision(p.b, p.a, kind == 2 ? none : new[] { new ContactPoint { point = p.point, normal = -p.normal } }, kind);
			}
		}

		static void SendTrigger(Collider self, Collider other, int kind)
		{
			foreach (var go in Receivers(self))
				for (int i = 0; i < go.components.Count; i++)
					if (go.components[i] is MonoBehaviour b && !b.destroyed)
					{
						var m = kind == 0 ? b.msgs.OnTriggerEnter : kind == 1 ? b.msgs.OnTriggerStay : b.msgs.OnTriggerExit;
						if (m == null) continue;
						try { m(b, other); } catch (Exception e) { Engine.Report(e); }
					}
		}

		static void SendCollision(Collider self, Collider other, ContactPoint[] contacts, int kind)
		{
			Collision info = null;
			foreach (var go in Receivers(self))
				for (int i = 0; i < go.components.Count; i++)
					if (go.components[i] is MonoBehaviour b && !b.destroyed)
					{
						var m = kind == 0 ? b.msgs.OnCollisionEnter : kind == 1 ? b.msgs.OnCollisionStay : b.msgs.OnCollisionExit;
						if (m == null) continue;
						info ??= new Collision { collider = other, gameObject = other.gameObject, contacts = contacts };
						try { m(b, info); } catch (Exception e) { Engine.Report(e); }
					}
		}

		static IEnumerable<GameObject> Receivers(Collider c)
		{
			yield return c.gameObject;
			var rb = c.attachedRigidbody;
			if (!(rb is null) && !ReferenceEquals(rb.gameObject, c.gameObject)) yield return rb.gameObject;
		}
	}
}
