// Stand-in for UnityEngine.ParticleSystem and the legacy EllipsoidParticleEmitter: alive for one second after Play, nothing is drawn.
namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		[System.NonSerialized] float _playedAt = float.NegativeInfinity;

		public void Play() => _playedAt = Time.time;
		public bool IsAlive() => Time.time - _playedAt < 1f;
	}

	public class EllipsoidParticleEmitter : Component
	{
		public void Emit() { }
	}
}
