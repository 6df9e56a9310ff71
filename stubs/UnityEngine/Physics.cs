// Stands in for the Unity engine: colliders (queries take their world bounds), Rigidbody as plain state moved by its velocity with its round colliders pushed out of the solid colliders they entered, Physics queries.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ForceMode { Force = 0, Acceleration = 5, Impulse = 1, VelocityChange = 2 }
	public enum QueryTriggerInteraction { UseGlobal, Ignore, Collide }


	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		/// <summary>The local box the collider fills (center, size), turned into world bounds through the transform.</summary>
		protected internal virtual Bounds LocalBox() { return new Bounds(Vector3.zero, Vector3.one); }
		public virtual Bounds bounds
		{
			get
			{
				var b = LocalBox(); var t = transform;
				var w = new Bounds(t.TransformPoint(b.min), Vector3.zero);
				for (int i = 1; i < 8; i++)
					w.Encapsulate(t.TransformPoint(new Vector3((i & 1) != 0 ? b.max.x : b.min.x, (i & 2) != 0 ? b.max.y : b.min.y, (i & 4) != 0 ? b.max.z : b.min.z)));
				return w;
			}
		}
		/// <summary>A round collider's core segment (world) and radius; false for a box-like one.</summary>
		internal virtual bool Segment(out Vector3 a, out Vector3 b, out float r) { a = b = Vector3.zero; r = 0f; return false; }
		internal float WorldRadius(float radius) { var s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z))); }

		/// <summary>How far this round collider must move to leave other (zero when apart, or when this one is box-like).</summary>
		internal Vector3 PushOut(Collider other)
		{
			Vector3 a, b, a2, b2; float r, r2;
			if (!Segment(out a, out b, out r)) return Vector3.zero;
			if (other.Segment(out a2, out b2, out r2))
			{
				Vector3 p = a, q = a2;
				for (int i = 0; i < 4; i++) { p = Physics.OnSegment(q, a, b); q = Physics.OnSegment(p, a2, b2); }
				return Physics.Apart(p - q, r + r2, transform.right);
			}
			// A box: in its own frame, the segment point nearest to the box and the box point nearest to that.
			var t = other.transform; var box = other.LocalBox(); var half = box.max - box.center;
			Vector3 la = t.InverseTransformPoint(a) - box.center, lb = t.InverseTransformPoint(b) - box.center, lp = (la + lb) * 0.5f, lq = lp;
			for (int i = 0; i < 4; i++)
			{
				for (int k = 0; k < 3; k++) lq[k] = Mathf.Clamp(lp[k], -half[k], half[k]);
				lp = Physics.OnSegment(lq, la, lb);
			}
			if (lp != lq) return Physics.Apart(t.TransformPoint(lp + box.center) - t.TransformPoint(lq + box.center), r, transform.right);
			// The core is inside: out through the nearest face.
			var sc = t.lossyScale; int axis = 0; float depth = float.MaxValue;
			for (int k = 0; k < 3; k++) { float d = (half[k] - Math.Abs(lp[k])) * Math.Abs(sc[k]); if (d < depth) { depth = d; axis = k; } }
			var n = Vector3.zero; n[axis] = lp[axis] < 0f ? -1f : 1f;
			return t.TransformDirection(n).normalized * (depth + r);
		}

		/// <summary>
		/// The ray is tested against the world axis-aligned bounds, not the collider's true shape.
		/// A capsule or rotated box can be hit in corners Unity would miss, and the normal is
		/// always a world axis.
		/// </summary>
		public virtual bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit();
			var b = bounds;
			float d;
			if (b.Contains(ray.origin) || !b.IntersectRay(ray, out d) || d > maxDistance) return false;
			var p = ray.GetPoint(d);
			var n = Vector3.zero; float best = float.MaxValue;
			for (int i = 0; i < 3; i++)
			{
				float lo = Math.Abs(p[i] - b.min[i]), hi = Math.Abs(p[i] - b.max[i]);
				if (lo < best) { best = lo; n = Vector3.zero; n[i] = -1f; }
				if (hi < best) { best = hi; n = Vector3.zero; n[i] = 1f; }
			}
			hitInfo = new RaycastHit { point = p, normal = n, distance = d, collider = this };
			return true;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center, size = Vector3.one;
		protected internal override Bounds LocalBox() { return new Bounds(center, size); }
	}

	public class CapsuleCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f, height = 2f;
		public int direction = 1;
		internal override bool Segment(out Vector3 a, out Vector3 b, out float r)
		{
			var h = Vector3.zero; h[direction] = Math.Max(0f, height * 0.5f - radius);
			a = transform.TransformPoint(center - h); b = transform.TransformPoint(center + h); r = WorldRadius(radius);
			return true;
		}
		protected internal override Bounds LocalBox()
		{
			var s = Vector3.one * (2f * radius);
			s[direction] = Math.Max(height, 2f * radius);
			return new Bounds(center, s);
		}
	}

	public struct RaycastHit
	{
		public Vector3 point { get; set; }
		public Vector3 normal { get; set; }
		public float distance { get; set; }
		public Collider collider { get; set; }
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity, centerOfMass;
		public bool isKinematic, useGravity = true, freezeRotation;
		public float mass = 1f, drag;
		public Vector3 worldCenterOfMass { get { return transform.TransformPoint(centerOfMass); } }
		public void AddForce(Vector3 force, ForceMode mode)
		{
			if (isKinematic) return;
			float m = Math.Max(mass, 1e-7f);
			switch (mode)
			{
				case ForceMode.Force: velocity += force * (Time.fixedDeltaTime / m); break;
				case ForceMode.Acceleration: velocity += force * Time.fixedDeltaTime; break;
				case ForceMode.Impulse: velocity += force / m; break;
				default: velocity += force; break;
			}
		}
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier, ForceMode mode)
		{
			var from = explosionPosition - Vector3.up * upwardsModifier;
			var d = worldCenterOfMass - from; float dist = d.magnitude;
			if (explosionRadius > 0f && dist > explosionRadius) return;
			float f = explosionRadius > 0f ? explosionForce * (1f - dist / explosionRadius) : explosionForce;
			AddForce((dist > 1e-6f ? d / dist : Vector3.up) * f, mode);
		}

		/// <summary>One fixed step: a moving, non-kinematic body follows its velocity (no gravity).</summary>
		internal void Step(float dt)
		{
			if (isKinematic || !gameObject.activeInHierarchy) return;
			if (drag > 0f) velocity *= 1f / (1f + drag * dt);
			if (velocity.sqrMagnitude > 0f) transform.position += velocity * dt;
			if (!freezeRotation && angularVelocity.sqrMagnitude > 0f)
				transform.rotation = Quaternion.AngleAxis(angularVelocity.magnitude * dt * Mathf.Rad2Deg, angularVelocity) * transform.rotation;
		}
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = ~4, AllLayers = ~0;
		public static bool queriesHitTriggers = true;

		/// <summary>One fixed step: the bodies move, then each non-kinematic body's solid colliders are pushed back out of the other solid colliders they entered.</summary>
		internal static void Step(float dt)
		{
			// No collision or trigger messages are sent, and the push-out leaves velocity
			// unchanged. Unity's solver notifies scripts and alters velocity on contact.
			var bodies = new List<Rigidbody>();
			foreach (var c in UnityPlayer.AllComponents()) if (c is Rigidbody rb) { rb.Step(dt); if (!rb.isKinematic && rb.gameObject.activeInHierarchy) bodies.Add(rb); }
			if (bodies.Count == 0) return;
			var solid = new List<Collider>(Colliders(AllLayers, QueryTriggerInteraction.Ignore));
			foreach (var rb in bodies)
				foreach (var own in rb.GetComponents<Collider>())
					if (own.enabled && !own.isTrigger)
						foreach (var other in solid)
							if (!InBody(other.transform, rb.transform)) rb.transform.position += own.PushOut(other);
		}

		static bool InBody(Transform t, Transform body) { for (; t != null; t = t.parent) if (t == body) return true; return false; }

		/// <summary>The point of segment a-b nearest to p.</summary>
		internal static Vector3 OnSegment(Vector3 p, Vector3 a, Vector3 b)
		{
			var ab = b - a; float l = ab.sqrMagnitude;
			return l < 1e-12f ? a : a + ab * Mathf.Clamp01(Vector3.Dot(p - a, ab) / l);
		}

		/// <summary>The move that takes two shapes d apart (nearest points) to distance reach; along fallback when they coincide.</summary>
		internal static Vector3 Apart(Vector3 d, float reach, Vector3 fallback)
		{
			float m = d.magnitude;
			if (m >= reach) return Vector3.zero;
			return (m > 1e-6f ? d / m : fallback) * (reach - m);
		}

		static IEnumerable<Collider> Colliders(int mask, QueryTriggerInteraction q)
		{
			bool triggers = q == QueryTriggerInteraction.Collide || (q == QueryTriggerInteraction.UseGlobal && queriesHitTriggers);
			foreach (var c in UnityPlayer.AllComponents())
				if (c is Collider col && col.enabled && col.gameObject.activeInHierarchy && (mask & (1 << col.gameObject.layer)) != 0 && (triggers || !col.isTrigger))
					yield return col;
		}

		/// <summary>
		/// Hits are sorted nearest first, while Unity's RaycastAll promises no order.
		/// </summary>
		public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal)
		{
			var res = new List<RaycastHit>();
			foreach (var c in Colliders(layerMask, q)) { RaycastHit h; if (c.Raycast(ray, out h, maxDistance)) res.Add(h); }
			res.Sort((a, b) => a.distance.CompareTo(b.distance));
			return res.ToArray();
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal)
		{
			var all = RaycastAll(ray, maxDistance, layerMask, q);
			hitInfo = all.Length > 0 ? all[0] : new RaycastHit();
			return all.Length > 0;
		}
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal)
		{ return Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask, q); }
		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal)
		{ RaycastHit h; return Raycast(new Ray(origin, direction), out h, maxDistance, layerMask, q); }
		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal)
		{ var d = end - start; return Raycast(new Ray(start, d), out hitInfo, d.magnitude, layerMask, q); }


		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal)
		{
			var res = new List<Collider>();
			// Overlap is judged from the collider's world axis-aligned bounds. A rotated box or
			// capsule can be reported here where Unity, which tests the true shape, would not
			// report it.
			foreach (var c in Colliders(layerMask, q)) if (c.bounds.SqrDistance(position) <= radius * radius) res.Add(c);
			return res.ToArray();
		}
	}
}
