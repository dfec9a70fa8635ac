// Stand-in for UnityEngine.Physics: rays and box casts against collider shapes, and a fixed step with trigger/collision messages and simple rigid bodies.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Physics
	{
		public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);

		// Pairs touching at the last step: trigger pairs and collision pairs
		static HashSet<(Collider, Collider)> _triggers = new HashSet<(Collider, Collider)>();
		static HashSet<(Collider, Collider)> _collisions = new HashSet<(Collider, Collider)>();

		static Physics() => Headless.PlayerLoop.Resetting += () => { _triggers.Clear(); _collisions.Clear(); };

		static List<Collider> Active()
		{
			var list = new List<Collider>();
			foreach (Object o in Object.FindAll(typeof(Collider), false))
			{
				var c = (Collider)o;
				if (c.enabled && !c._destroyed)
					list.Add(c);
			}
			return list;
		}

		// Nearest hit of any enabled collider (triggers included, as Unity's default)
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = default;
			bool found = false;
			foreach (Collider c in Active())
			{
				if (c.Raycast(ray, out float d, out int tri) && d <= maxDistance && (!found || d < hitInfo.distance))
				{
					hitInfo = new RaycastHit { distance = d, collider = c, triangleIndex = tri };
					found = true;
				}
			}
			return found;
		}

		// Sweeps an oriented box: each collider's box, seen in the cast's frame, against the swept box
		public static RaycastHit[] BoxCastAll(Vector3 center, Vector3 halfExtents, Vector3 direction, Quaternion orientation, float maxDistance)
		{
			var hits = new List<RaycastHit>();
			Quaternion inv = Quaternion.Inverse(orientation);
			Vector3 dir = direction.normalized;
			var localRay = new Ray(Vector3.zero, inv * dir);
			foreach (Collider c in Active())
			{
				// Each collider is cast against as its axis-aligned world box, so spheres, meshes
				// and rotated boxes are swept as boxes, unlike Unity, which sweeps against the
				// exact shapes.
				Bounds w = c.WorldBounds;
				var local = new Bounds(inv * (w.center - center), Vector3.zero);
				for (int i = 0; i < 8; i++)
				{
					Vector3 corner = w.center + Vector3.Scale(w.extents, new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1));
					local.Encapsulate(inv * (corner - center));
				}
				local.extents += halfExtents;
				if (Slabs(localRay, local, out float enter, out float exit) && exit >= 0f && enter <= maxDistance)
					hits.Add(new RaycastHit { distance = Math.Max(enter, 0f), collider = c, triangleIndex = -1 });
			}
			return hits.ToArray();
		}

		// One fixed step: integrate bodies, then send trigger and collision messages for overlapping pairs
		internal static void Step(float dt)
		{
			foreach (Object o in Object.FindAll(typeof(Rigidbody), false))
				if (!o._destroyed)
					((Rigidbody)o).Integrate(dt);

			List<Collider> all = Active();
			int n = all.Count;
			var bodies = new Rigidbody[n];
			var centers = new Vector3[n];
			var extents = new Vector3[n];
			var movers = new List<int>();
			for (int i = 0; i < n; i++)
			{
				bodies[i] = all[i].attachedRigidbody;
				Bounds box = all[i].WorldBounds;
				centers[i] = box.center;
				extents[i] = box.extents;
				if (!ReferenceEquals(bodies[i], null))
					movers.Add(i);
			}

			var triggers = new HashSet<(Collider, Collider)>();
			var collisions = new HashSet<(Collider, Collider)>();
			foreach (int i in movers)
			{
				Collider a = all[i];
				Rigidbody ra = bodies[i];
				Vector3 ca = centers[i], ea = extents[i];
				for (int j = 0; j < n; j++)
				{
					Rigidbody rb = bodies[j];
					// Each pair once; colliders of one body never touch
					if (j == i || (!ReferenceEquals(rb, null) && (j < i || ReferenceEquals(rb, ra))))
						continue;
					Vector3 cb = centers[j], eb = extents[j];
					if (Math.Abs(ca.x - cb.x) >= ea.x + eb.x || Math.Abs(ca.y - cb.y) >= ea.y + eb.y || Math.Abs(ca.z - cb.z) >= ea.z + eb.z)
						continue;
					Collider b = all[j];
					if (!a.Overlaps(b))
						continue;
					var pair = a.GetInstanceID() < b.GetInstanceID() ? (a, b) : (b, a);
					if (a.isTrigger || b.isTrigger)
						triggers.Add(pair);
					else if (!ra.isKinematic || (rb != null && !rb.isKinematic))
					{
						collisions.Add(pair);
						Separate(a, ra, b, rb);
					}
				}
			}

			Notify(_triggers, triggers, "OnTrigger", false);
			Notify(_collisions, collisions, "OnCollision", true);
			_triggers = triggers;
			_collisions = collisions;
		}

		static void Notify(HashSet<(Collider, Collider)> before, HashSet<(Collider, Collider)> now, string prefix, bool collision)
		{
			foreach (var p in now)
				Send(p, prefix + (before.Contains(p) ? "Stay" : "Enter"), collision);
			// Exit only while both are still there and enabled, as Unity
			foreach (var p in before)
				if (!now.Contains(p) && Alive(p.Item1) && Alive(p.Item2))
					Send(p, prefix + "Exit", collision);
		}

		static bool Alive(Collider c) => c && c.enabled && c.gameObject.activeInHierarchy;

		static void Send((Collider, Collider) p, string message, bool collision)
		{
			SendTo(p.Item1, message, collision ? new Collision(p.Item2) : (object)p.Item2);
			SendTo(p.Item2, message, collision ? new Collision(p.Item1) : (object)p.Item1);
		}

		// To the collider's object, and to its body's object when that is another one
		static void SendTo(Collider c, string message, object arg)
		{
			if (!Alive(c))
				return;
			GameObject go = c.gameObject;
			go.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
			Rigidbody body = c.attachedRigidbody;
			if (body && body.gameObject != go)
				body.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
		}

		// Pushes moving bodies out along the axis of least overlap, stopping their motion into the contact
		static void Separate(Collider a, Rigidbody ra, Collider b, Rigidbody rb)
		{
			bool moveA = !ra.isKinematic, moveB = rb != null && !rb.isKinematic;
			Bounds ba = a.WorldBounds, bb = b.WorldBounds;
			Vector3 push = Vector3.zero;
			float best = float.PositiveInfinity;
			for (int k = 0; k < 3; k++)
			{
				// Depth is taken from axis-aligned world boxes, so spheres and rotated shapes are
				// pushed apart as boxes, unlike Unity's contact solver, which works from the exact
				// shapes.
				float up = bb.max[k] - ba.min[k], down = ba.max[k] - bb.min[k];
				float depth = Math.Min(up, down);
				if (depth < best)
				{
					best = depth;
					push = Vector3.zero;
					push[k] = up < down ? up : -down;
				}
			}
			// Two moving bodies each take half of the push, whatever their masses, where Unity
			// shares the correction by mass.
			if (moveA && moveB)
				push *= 0.5f;
			if (moveA)
				Stop(ra, push);
			if (moveB)
				Stop(rb, -push);
		}

		static void Stop(Rigidbody body, Vector3 push)
		{
			body.transform.position += push;
			Vector3 n = push.normalized;
			Vector3 v = body.velocity;
			float into = Vector3.Dot(v, n);
			if (into < 0f)
				v -= n * into;
			// Rough friction
			body.velocity = v * 0.9f;
			body.angularVelocity *= 0.9f;
		}

		// World axis-aligned box of a local box under a transform
		internal static Bounds WorldBox(Transform t, Vector3 center, Vector3 size)
		{
			Vector3 e = Vector3.Scale(size * 0.5f, t.lossyScale);
			Quaternion r = t.rotation;
			Vector3 ax = r * new Vector3(e.x, 0f, 0f), ay = r * new Vector3(0f, e.y, 0f), az = r * new Vector3(0f, 0f, e.z);
			var ext = new Vector3(
				Math.Abs(ax.x) + Math.Abs(ay.x) + Math.Abs(az.x),
				Math.Abs(ax.y) + Math.Abs(ay.y) + Math.Abs(az.y),
				Math.Abs(ax.z) + Math.Abs(ay.z) + Math.Abs(az.z));
			return new Bounds(t.TransformPoint(center), ext * 2f);
		}

		internal static bool BoxesOverlap(Bounds a, Bounds b)
			=> Math.Abs(a.center.x - b.center.x) < a.extents.x + b.extents.x
			&& Math.Abs(a.center.y - b.center.y) < a.extents.y + b.extents.y
			&& Math.Abs(a.center.z - b.center.z) < a.extents.z + b.extents.z;

		// Ray against a box from outside
		internal static bool RayBox(Ray ray, Bounds b, out float distance)
			=> Slabs(ray, b, out distance, out float exit) && distance >= 0f && exit >= distance;

		// Entry and exit distances of a ray through a box
		static bool Slabs(Ray ray, Bounds b, out float enter, out float exit)
		{
			enter = float.NegativeInfinity;
			exit = float.PositiveInfinity;
			for (int k = 0; k < 3; k++)
			{
				float o = ray.origin[k], d = ray.direction[k], lo = b.min[k], hi = b.max[k];
				if (Math.Abs(d) < 1e-8f)
				{
					if (o < lo || o > hi)
						return false;
					continue;
				}
				float t1 = (lo - o) / d, t2 = (hi - o) / d;
				if (t1 > t2)
					(t1, t2) = (t2, t1);
				enter = Math.Max(enter, t1);
				exit = Math.Min(exit, t2);
			}
			return enter <= exit;
		}

		// Moller-Trumbore, both faces
		internal static bool RayTriangle(Ray ray, Vector3 a, Vector3 b, Vector3 c, out float distance)
		{
			distance = 0f;
			Vector3 e1 = b - a, e2 = c - a;
			Vector3 p = Vector3.Cross(ray.direction, e2);
			float det = Vector3.Dot(e1, p);
			if (Math.Abs(det) < 1e-8f)
				return false;
			float inv = 1f / det;
			Vector3 s = ray.origin - a;
			float u = Vector3.Dot(s, p) * inv;
			if (u < 0f || u > 1f)
				return false;
			Vector3 q = Vector3.Cross(s, e1);
			float v = Vector3.Dot(ray.direction, q) * inv;
			if (v < 0f || u + v > 1f)
				return false;
			distance = Vector3.Dot(e2, q) * inv;
			return distance >= 0f;
		}
	}
}
