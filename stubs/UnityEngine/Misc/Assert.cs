// Stand-in for UnityEngine.Assertions: src only imports the namespace, so Assert has no members.
namespace UnityEngine.Assertions
{
	public static class Assert { }
}
