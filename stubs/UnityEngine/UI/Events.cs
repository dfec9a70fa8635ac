// Stand-in for UnityEngine.Events: UnityAction delegates and UnityEvent with runtime listeners and persistent calls.
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	public class UnityEvent
	{
		private readonly List<UnityAction> _listeners = new List<UnityAction>();
		// Calls the scene or prefab holds (descriptor "onClick" lines): kept by Instantiate, not removed by RemoveAllListeners
		private readonly List<PersistentCall> _persistent = new List<PersistentCall>();

		public void AddListener(UnityAction call) { _listeners.Add(call); }
		public void RemoveAllListeners() { _listeners.Clear(); }

		internal void AddPersistentCall(GameObject target, string method, string argument)
		{
			_persistent.Add(new PersistentCall { Target = target, Method = method, Argument = argument });
		}

		// The persistent calls first, as Unity; then a copy of the listeners, so they may change the list while it runs
		public void Invoke()
		{
			foreach (var call in _persistent)
				if (call.Target != null)
					call.Target.SendMessage(call.Method, call.Argument);
			foreach (var call in _listeners.ToArray())
				call?.Invoke();
		}

		// A method sent to the target object, with its argument (null for none) in text form
		class PersistentCall
		{
			public GameObject Target;
			public string Method;
			public string Argument;
		}
	}

	public class UnityEvent<T0>
	{
		private readonly List<UnityAction<T0>> _listeners = new List<UnityAction<T0>>();

		public void AddListener(UnityAction<T0> call) { _listeners.Add(call); }
		public void RemoveAllListeners() { _listeners.Clear(); }

		public void Invoke(T0 arg0)
		{
			foreach (var call in _listeners.ToArray())
				call?.Invoke(arg0);
		}
	}
}
