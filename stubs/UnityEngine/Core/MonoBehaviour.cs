// Stands in for UnityEngine.MonoBehaviour: coroutines and Invoke (the lifecycle runs in Headless.Lifecycle).
using System;
using System.Collections;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		// _live: OnEnable was called and OnDisable not yet.
		[NonSerialized] internal bool _awoken, _live, _started, _startQueued;

		public Coroutine StartCoroutine(IEnumerator routine) => Headless.Coroutines.Start(this, routine, null);
		public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
		public Coroutine StartCoroutine(string methodName, object value)
		{
			object r = Headless.Messages.Call(this, methodName, value, out bool found, false);
			if (!found) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			return r is IEnumerator e ? Headless.Coroutines.Start(this, e, methodName) : null;
		}
		public void StopCoroutine(IEnumerator routine) => Headless.Coroutines.Stop(this, routine);
		public void StopCoroutine(Coroutine routine) => Headless.Coroutines.Stop(this, routine);
		public void StopCoroutine(string methodName) => Headless.Coroutines.Stop(this, methodName);
		public void StopAllCoroutines() => Headless.Coroutines.StopAll(this);

		public void Invoke(string methodName, float time) => Headless.Coroutines.AddInvoke(this, methodName, time, -1f);
		public void InvokeRepeating(string methodName, float time, float repeatRate) => Headless.Coroutines.AddInvoke(this, methodName, time, repeatRate);
		public void CancelInvoke() => Headless.Coroutines.CancelInvoke(this, null);
		public void CancelInvoke(string methodName) => Headless.Coroutines.CancelInvoke(this, methodName);
		public bool IsInvoking() => Headless.Coroutines.IsInvoking(this, null);
		public bool IsInvoking(string methodName) => Headless.Coroutines.IsInvoking(this, methodName);
	}
}
