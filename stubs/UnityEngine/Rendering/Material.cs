// Stand-in for UnityEngine.Material and Shader: properties kept as state.
namespace UnityEngine
{
	public class Shader : Object
	{
		// Any name gives a shader of that name (no shader files here)
		public static Shader Find(string name) => new Shader { name = name };
		public static void WarmupAllShaders() { }
	}

	public class Material : Object
	{
		internal Material() { }
		public Material(Shader shader) { this.shader = shader; name = shader?.name ?? ""; }
		public Material(Material source)
		{
			shader = source.shader;
			color = source.color;
			mainTexture = source.mainTexture;
			name = source.name;
		}

		// The Renderer that made this copy through Renderer.material
		[System.NonSerialized] internal Renderer Owner;

		public Shader shader { get; set; }
		public Color color { get; set; } = Color.white;
		public Texture mainTexture { get; set; }
	}
}
