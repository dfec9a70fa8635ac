// Stand-in for UnityEngine.Animator, Animation and their clips: current state, parameters, clip lengths (1 s) and animation events; nothing moves.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AnimationClip : Object
	{
		public float length { get; set; } = 1f;
	}

	public class RuntimeAnimatorController : Object
	{
		public AnimationClip[] animationClips { get; set; } = new AnimationClip[0];
	}

	public struct AnimatorClipInfo
	{
		public AnimationClip clip { get; internal set; }
	}

	public class Animator : Behaviour
	{
		// An animation event from the prefab descriptor: Method sent after State has been entered for Seconds
		[Serializable]
		internal class Event
		{
			public string State;
			public float Seconds;
			public string Method;
		}

		// Replaced, never changed in place (a clone shares it)
		List<Event> _events = new List<Event>();

		[NonSerialized] RuntimeAnimatorController _controller;
		[NonSerialized] string _state;
		[NonSerialized] Dictionary<string, object> _parameters = new Dictionary<string, object>();
		// Time since each state, bool or trigger was entered
		[NonSerialized] Dictionary<string, float> _entered = new Dictionary<string, float>();


		// The state last played (the console shows it)
		internal string State => _state;

		// Three 1-second clips unless set
		public RuntimeAnimatorController runtimeAnimatorController
		{
			get => _controller ??= new RuntimeAnimatorController { animationClips = new[] { new AnimationClip(), new AnimationClip(), new AnimationClip() } };
			set => _controller = value;
		}

		internal void AddEvent(string state, float seconds, string method)
			=> _events = new List<Event>(_events) { new Event { State = state, Seconds = seconds, Method = method } };

		public void Play(string stateName) => Play(stateName, -1, 0f);
		public void Play(string stateName, int layer, float normalizedTime)
		{
			if (_state != null)
				Entered.Remove(_state);
			_state = stateName;
			Entered[stateName] = normalizedTime * CurrentClip.length;
		}

		public void SetBool(string name, bool value)
		{
			bool old = GetBool(name);
			Parameters[name] = value;
			if (value && !old)
				Entered[name] = 0f;
			else if (!value)
				Entered.Remove(name);
		}

		public bool GetBool(string name) => Parameters.TryGetValue(name, out object v) && v is bool b && b;
		public void SetTrigger(string name) => Entered[name] = 0f;

		AnimationClip CurrentClip => runtimeAnimatorController.animationClips.Length > 0 ? runtimeAnimatorController.animationClips[0] : new AnimationClip();

		public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex) => new[] { new AnimatorClipInfo { clip = CurrentClip } };

		// Fields a clone may lack (not copied)
		Dictionary<string, object> Parameters => _parameters ??= new Dictionary<string, object>();
		Dictionary<string, float> Entered => _entered ??= new Dictionary<string, float>();

		// Advances every active animator and sends the animation events that came due
		internal static void TickAll(float dt)
		{
			foreach (Object o in FindAll(typeof(Animator), false))
			{
				var a = (Animator)o;
				if (a.enabled && !a._destroyed)
					a.Tick(dt);
			}
		}

		void Tick(float dt)
		{
			if (Entered.Count == 0)
				return;
			var due = new List<string>();
			foreach (string name in new List<string>(Entered.Keys))
			{
				float before = Entered[name], after = before + dt;
				Entered[name] = after;
				foreach (Event e in _events)
					if (e.State == name && before <= e.Seconds && e.Seconds < after)
						due.Add(e.Method);
			}
			foreach (string method in due)
				if (!_destroyed && gameObject.activeInHierarchy)
					gameObject.SendMessage(method);
		}
	}

	// Legacy Animation component
	public class Animation : Behaviour
	{
		public void Stop() { }
	}
}
