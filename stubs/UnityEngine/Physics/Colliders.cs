// Stand-in for UnityEngine colliders (Box, Sphere, Mesh): world shapes for the overlap tests and rays of Physics.
using System;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }
		public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();

		// Axis-aligned world box of the shape
		internal virtual Bounds WorldBounds => new Bounds(transform.position, Vector3.zero);

		// Distance along the ray to the shape's surface, or false; outside-in hits only, as Unity's
		internal virtual bool Raycast(Ray ray, out float distance, out int triangle)
		{
			triangle = -1;
			// Any collider shape, including a rotated box, is hit as its axis-aligned world box,
			// unlike Unity, which casts against the exact shape.
			return Physics.RayBox(ray, WorldBounds, out distance);
		}

		internal virtual bool Overlaps(Collider other) => Physics.BoxesOverlap(WorldBounds, other.WorldBounds);
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;

		internal override Bounds WorldBounds => Physics.WorldBox(transform, center, size);
	}

	public class SphereCollider : Collider
	{
		public Vector3 center { get; set; }
		public float radius { get; set; } = 0.5f;

		internal Vector3 WorldCenter => transform.TransformPoint(center);

		internal float WorldRadius
		{
			get
			{
				Vector3 s = transform.lossyScale;
				return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
			}
		}

		internal override Bounds WorldBounds => new Bounds(WorldCenter, Vector3.one * (2f * WorldRadius));

		internal override bool Raycast(Ray ray, out float distance, out int triangle)
		{
			triangle = -1;
			Vector3 oc = ray.origin - WorldCenter;
			float r = WorldRadius;
			float b = Vector3.Dot(oc, ray.direction);
			float c = oc.sqrMagnitude - r * r;
			float disc = b * b - c;
			distance = -b - (float)Math.Sqrt(Math.Max(disc, 0f));
			return c > 0f && disc >= 0f && distance >= 0f;
		}

		internal override bool Overlaps(Collider other)
		{
			if (other is SphereCollider s)
				return (s.WorldCenter - WorldCenter).magnitude < s.WorldRadius + WorldRadius;
			// A box or mesh is met as its axis-aligned world box, so a rotated box overlaps where
			// only its enclosing box does, unlike Unity, which tests the exact shapes.
			Bounds b = other.WorldBounds;
			Vector3 p = WorldCenter;
			Vector3 closest = Vector3.Min(Vector3.Max(p, b.min), b.max);
			return (closest - p).sqrMagnitude < WorldRadius * WorldRadius;
		}
	}

	public class MeshCollider : Collider
	{
		[NonSerialized] bool _meshSet;
		Mesh _sharedMesh;

		// Takes the MeshFilter's mesh unless set, as Unity does when the collider is added
		public Mesh sharedMesh
		{
			get
			{
				if (!_meshSet)
				{
					_sharedMesh = GetComponent<MeshFilter>()?.sharedMesh;
					_meshSet = true;
				}
				return _sharedMesh;
			}
			set { _sharedMesh = value; _meshSet = true; }
		}

		internal override Bounds WorldBounds
			=> sharedMesh == null ? base.WorldBounds : Physics.WorldBox(transform, sharedMesh.bounds.center, sharedMesh.bounds.size);

		// Front faces only (triangles wound clockwise seen from the ray), as Unity's
		internal override bool Raycast(Ray ray, out float distance, out int triangle)
		{
			distance = float.PositiveInfinity;
			triangle = -1;
			Mesh mesh = sharedMesh;
			if (mesh == null)
				return false;
			Vector3[] v = mesh.RawVertices;
			int[] t = mesh.RawTriangles;
			for (int i = 0; i + 2 < t.Length; i += 3)
			{
				Vector3 a = transform.TransformPoint(v[t[i]]), b = transform.TransformPoint(v[t[i + 1]]), c = transform.TransformPoint(v[t[i + 2]]);
				Vector3 n = Vector3.Cross(b - a, c - a);
				if (Vector3.Dot(n, ray.direction) >= 0f)
					continue;
				if (Physics.RayTriangle(ray, a, b, c, out float d) && d < distance)
				{
					distance = d;
					triangle = i / 3;
				}
			}
			return triangle >= 0;
		}
	}
}
