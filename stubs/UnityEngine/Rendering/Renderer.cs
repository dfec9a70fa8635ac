// Stand-in for UnityEngine.Renderer and MeshRenderer: materials and visibility as state, nothing is drawn.
namespace UnityEngine
{
	public class Renderer : Component
	{
		// Replaced, never changed in place (a clone may share the array)
		Material[] _materials = { new Material { name = "Default-Material" } };

		public bool enabled { get; set; } = true;

		public Material sharedMaterial
		{
			get => _materials.Length > 0 ? _materials[0] : null;
			set
			{
				var m = _materials.Length > 0 ? sharedMaterials : new Material[1];
				m[0] = value;
				_materials = m;
			}
		}

		public Material[] sharedMaterials { get => (Material[])_materials.Clone(); set => _materials = (Material[])value.Clone(); }

		// Reading gives this renderer's own copies, as in Unity
		public Material material
		{
			get { Own(); return sharedMaterial; }
			set => sharedMaterial = value;
		}

		public Material[] materials
		{
			get { Own(); return sharedMaterials; }
			set => sharedMaterials = value;
		}

		void Own()
		{
			var m = sharedMaterials;
			bool changed = false;
			for (int i = 0; i < m.Length; i++)
			{
				if (m[i] == null || m[i].Owner == this)
					continue;
				m[i] = new Material(m[i]) { name = m[i].name + " (Instance)", Owner = this };
				changed = true;
			}
			if (changed)
				_materials = m;
		}

		// World box of the mesh (or a point at the position without one)
		public Bounds bounds
		{
			get
			{
				MeshFilter filter = GetComponent<MeshFilter>();
				Mesh mesh = filter != null ? filter.sharedMesh : null;
				if (mesh == null)
					return new Bounds(transform.position, Vector3.zero);
				return Physics.WorldBox(transform, mesh.bounds.center, mesh.bounds.size);
			}
		}
	}

	public class MeshRenderer : Renderer
	{
	}
}
