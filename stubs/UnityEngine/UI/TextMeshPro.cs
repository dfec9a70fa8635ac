// Stand-in for TextMesh Pro (TMPro): a 3D text label kept as state only.
namespace TMPro
{
	public enum FontStyles { Normal = 0, Bold = 1, Italic = 2 }

	public class TMP_FontAsset : UnityEngine.Object { }

	public class TextMeshPro : UnityEngine.MonoBehaviour
	{
		public string text { get; set; } = "";
		public TMP_FontAsset font { get; set; }
		public FontStyles fontStyle { get; set; }

		public void SetText(string text) { this.text = text; }
	}
}
