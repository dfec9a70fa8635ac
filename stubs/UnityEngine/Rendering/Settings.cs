// Stand-in for UnityEngine.QualitySettings and Gizmos: state only, nothing is drawn.
namespace UnityEngine
{
	public static class QualitySettings
	{
		internal static int Level { get; private set; } = 2;

		public static void SetQualityLevel(int index) => Level = index;
	}

	public static class Gizmos
	{
		public static Color color { get; set; } = Color.white;
		public static void DrawWireCube(Vector3 center, Vector3 size) { }
	}
}
