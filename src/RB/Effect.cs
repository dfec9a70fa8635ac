/*
 * Base effect: Play and Stop toggle the GameObject, and Return hands it back to EffectMgr under
 * its EffectKey.
 */
using UnityEngine;

namespace RB
{
	public class Effect : MonoBehaviour {
		public EffectKey	EffectKey;

		public virtual void Play ()
		{
			gameObject.SetActive (true);
		}

		public virtual void Stop ()
		{
			gameObject.SetActive (false);
		}

		public void Return ()
		{
			EffectMgr.ReturnEffect (EffectKey, gameObject);
		}
	}
}
