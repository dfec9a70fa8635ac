// Stand-in for the uGUI graphics (UnityEngine.UI Graphic, Text, Image, RawImage), kept as state only.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform))]
	public abstract class Graphic : UIBehaviour
	{
		public Color color { get; set; } = Color.white;
		public RectTransform rectTransform => GetComponent<RectTransform>();
	}

	public abstract class MaskableGraphic : Graphic { }

	public class Text : MaskableGraphic
	{
		private readonly TextGenerator _generator = new TextGenerator();

		public string text { get; set; } = "";
		public TextAnchor alignment { get; set; }
		public int fontSize { get; set; } = 14;
		public TextGenerator cachedTextGenerator => _generator;

		// One line per text line at fontSize pixels, at least one line
		public float preferredHeight => fontSize * (string.IsNullOrEmpty(text) ? 1 : text.Split('\n').Length);
	}

	public class Image : MaskableGraphic { }

	public class RawImage : MaskableGraphic
	{
		public Texture texture { get; set; }
	}
}

namespace UnityEngine
{
	// Layout cache of a Text; nothing to invalidate here
	public class TextGenerator
	{
		public void Invalidate() { }
	}

	public enum TextAnchor
	{
		UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight
	}
}
