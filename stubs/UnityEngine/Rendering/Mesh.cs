// Stand-in for UnityEngine.Mesh and MeshFilter: geometry kept as data, nothing is drawn.
using System;

namespace UnityEngine
{
	public class Mesh : Object
	{
		Vector3[] _vertices = new Vector3[0];
		int[] _triangles = new int[0];
		Color32[] _colors32 = new Color32[0];

		// The MeshFilter that made this copy through MeshFilter.mesh
		[NonSerialized] internal MeshFilter Owner;

		// Arrays are copied in and out, as in Unity
		public Vector3[] vertices { get => (Vector3[])_vertices.Clone(); set { _vertices = (Vector3[])value.Clone(); RecalculateBounds(); } }
		public int[] triangles { get => (int[])_triangles.Clone(); set { _triangles = (int[])value.Clone(); RecalculateBounds(); } }
		public Color32[] colors32 { get => (Color32[])_colors32.Clone(); set => _colors32 = (Color32[])value.Clone(); }
		public Bounds bounds { get; set; }

		internal Vector3[] RawVertices => _vertices;
		internal int[] RawTriangles => _triangles;

		public void RecalculateBounds()
		{
			if (_vertices.Length == 0)
			{
				bounds = new Bounds();
				return;
			}
			var b = new Bounds(_vertices[0], Vector3.zero);
			foreach (Vector3 v in _vertices)
				b.Encapsulate(v);
			bounds = b;
		}

		internal Mesh Copy() => new Mesh { name = name + " Instance", _vertices = _vertices, _triangles = _triangles, _colors32 = _colors32, bounds = bounds };

		// Unit cube of 24 vertices: quads +X, -X, +Z, +Y, -Y, -Z; triangles (0,1,2)(0,2,3) wound clockwise seen from outside
		internal static Mesh CreateCube()
		{
			Vector3[] normals = { Vector3.right, Vector3.left, Vector3.forward, Vector3.up, Vector3.down, Vector3.back };
			var verts = new Vector3[24];
			var tris = new int[36];
			for (int f = 0; f < 6; f++)
			{
				Vector3 n = normals[f];
				Vector3 u = Math.Abs(n.y) > 0.5f ? Vector3.right : Vector3.up;
				Vector3 v = Vector3.Cross(n, u);
				Vector3[] quad = { n - u - v, n - u + v, n + u + v, n + u - v };
				if (Vector3.Dot(Vector3.Cross(quad[1] - quad[0], quad[2] - quad[0]), n) < 0f)
					Array.Reverse(quad);
				for (int i = 0; i < 4; i++)
					verts[f * 4 + i] = quad[i] * 0.5f;
				int t = f * 6, b = f * 4;
				tris[t] = b; tris[t + 1] = b + 1; tris[t + 2] = b + 2;
				tris[t + 3] = b; tris[t + 4] = b + 2; tris[t + 5] = b + 3;
			}
			var cube = new Mesh { name = "Cube", vertices = verts, triangles = tris };
			var white = new Color32[24];
			for (int i = 0; i < 24; i++)
				white[i] = new Color32(255, 255, 255, 255);
			cube._colors32 = white;
			return cube;
		}
	}

	public class MeshFilter : Component
	{
		static Mesh _cube;

		// No model files here: a filter starts with a shared unit cube (the game's models are voxel cubes)
		Mesh _sharedMesh = _cube ??= Mesh.CreateCube();

		public Mesh sharedMesh { get => _sharedMesh; set => _sharedMesh = value; }

		// First access makes this filter's own copy, as in Unity
		public Mesh mesh
		{
			get
			{
				if (_sharedMesh != null && _sharedMesh.Owner != this)
				{
					_sharedMesh = _sharedMesh.Copy();
					_sharedMesh.Owner = this;
				}
				return _sharedMesh;
			}
			set => _sharedMesh = value;
		}
	}
}
