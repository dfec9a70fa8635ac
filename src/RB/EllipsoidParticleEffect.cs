/*
 * Effect driven by an EllipsoidParticleEmitter. Awake takes the emitter from the same GameObject
 * if none is assigned, and Play activates the object and calls Emit.
 */
using UnityEngine;

namespace RB
{
	[RequireComponent(typeof(EllipsoidParticleEmitter))]
	public class EllipsoidParticleEffect : Effect
	{
		public EllipsoidParticleEmitter EllipsoidParticleEmitter;

		void Awake ()
		{
			if (EllipsoidParticleEmitter == null)
			{
				EllipsoidParticleEmitter = GetComponent<EllipsoidParticleEmitter> ();
			}
		}

		public override void Play ()
		{
			gameObject.SetActive (true);
			EllipsoidParticleEmitter.Emit ();
		}
	}
}
