// Stand-in for UnityEngine.Ray.
namespace UnityEngine
{
	public struct Ray
	{
		Vector3 _direction;

		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; _direction = direction.normalized; }

		/// <summary>
		/// Read-only in this stub, unlike Unity, where origin and direction can be set.
		/// </summary>
		public Vector3 origin { get; }
		public Vector3 direction => _direction;

		public override string ToString() => $"Origin: {origin}, Dir: {_direction}";
	}
}
