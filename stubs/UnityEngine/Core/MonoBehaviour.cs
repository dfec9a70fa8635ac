// Stands in for UnityEngine.MonoBehaviour: coroutines (the lifecycle runs in Headless.Lifecycle).
using System;
using System.Collections;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		// _live: OnEnable was called and OnDisable not yet.
		[NonSerialized] internal bool _awoken, _live, _started, _startQueued;

		public Coroutine StartCoroutine(IEnumerator routine) => Headless.Coroutines.Start(this, routine, null);
		public Coroutine StartCoroutine(string methodName)
		{
			object r = Headless.Messages.Call(this, methodName, null, out bool found, false);
			if (!found) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			return r is IEnumerator e ? Headless.Coroutines.Start(this, e, methodName) : null;
		}
		public void StopCoroutine(Coroutine routine) => Headless.Coroutines.Stop(this, routine);
		public void StopCoroutine(string methodName) => Headless.Coroutines.Stop(this, methodName);
		public void StopAllCoroutines() => Headless.Coroutines.StopAll(this);
	}
}
