// Stand-in for Unity UI Extensions' UILineRenderer: the line's points and style kept as state only.
namespace UnityEngine.UI.Extensions
{
	public class UILineRenderer : MaskableGraphic
	{
		public Vector2[] Points { get; set; }
		public float LineThickness { get; set; } = 2f;
		public bool LineCaps { get; set; }
	}
}
