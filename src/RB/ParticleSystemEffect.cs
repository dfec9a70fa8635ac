/*
 * Effect wrapping a ParticleSystem. Awake finds the system on the GameObject if none is assigned,
 * Play activates and plays it, and Stop only deactivates the object.
 */
using UnityEngine;

namespace RB
{
	[RequireComponent(typeof(ParticleSystem))]
	public class ParticleSystemEffect : Effect
	{
		public ParticleSystem ParticleSystem;
        public bool IsManual;

		void Awake ()
		{
			if (ParticleSystem == null)
			{
				ParticleSystem = GetComponent<ParticleSystem> ();
			}
		}
		
		public override void Play ()
		{
			gameObject.SetActive (true);
			ParticleSystem.Play ();
		}

		public override void Stop ()
		{
			gameObject.SetActive (false);
		}

		void Update ()
		{
			// Unless IsManual, an active effect whose particles are no longer alive returns itself
			// to EffectMgr from Update.
			if (!IsManual)
			{
				if (gameObject.activeSelf && !ParticleSystem.IsAlive ())
				{
					Return ();
				}
			}
		}
	}
}
