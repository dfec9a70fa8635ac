// Stands in for the engine's player loop: one frame of 1/60 s in the engine's phase order.
using System;
using System.Collections.Generic;

namespace UnityEngine.Headless
{
	public static class PlayerLoop
	{
		static readonly List<(Object obj, float due)> _toDestroy = new List<(Object, float)>();
		static bool _shutDown;

		// Other parts clear their static state here (Reset is for tests).
		internal static event Action Resetting;

		// inputs, FixedUpdate + physics, coroutines and Invoke, Update, animators, LateUpdate, end of frame, destruction.
		public static void RunFrame()
		{
			Time.BeginFrame();
			Input.BeginFrame();
			Lifecycle.RunStarts();
			while (Time.BeginFixedStep())
			{
				Lifecycle.RunUpdate("FixedUpdate");
				Physics.Step(Time.fixedDeltaTime);
				Coroutines.Resume(WaitKind.Fixed);
				Time.EndFixedStep();
			}
			foreach (AsyncOperation op in AsyncOperation.Pending.ToArray()) op.Poll();
			Lifecycle.RunStarts();
			Coroutines.Resume(WaitKind.Frame);
			Coroutines.RunInvokes();
			Lifecycle.RunUpdate("Update");
			Animator.TickAll(Time.deltaTime);
			Lifecycle.RunUpdate("LateUpdate");
			Coroutines.InEndOfFrame = true;
			Coroutines.Resume(WaitKind.EndOfFrame);
			Coroutines.InEndOfFrame = false;
			RunDestroys();
		}

		// Runs as many frames as fit in that many seconds (at least one).
		public static void RunSeconds(float seconds)
		{
			int frames = Math.Max(1, (int)Math.Round(seconds / Time.FrameSeconds));
			for (int i = 0; i < frames; i++) RunFrame();
		}

		// Destroys every object (kept ones too) and clears time, input and the schedulers.
		public static void Reset()
		{
			foreach (GameObject go in GameObject.All.ToArray())
				if (!go._destroyed && go.transform._parent == null) Lifecycle.Destroy(go);
			GameObject.All.Clear();
			_toDestroy.Clear();
			Lifecycle.Clear();
			Coroutines.Clear();
			AsyncOperation.Pending.Clear();
			Time.Reset();
			Input.Reset();
			_shutDown = false;
			Resetting?.Invoke();
		}

		// Destroys every root not kept by DontDestroyOnLoad, with OnDisable/OnDestroy (a scene change).
		internal static void UnloadScene()
		{
			foreach (GameObject go in GameObject.All.ToArray())
				if (!go._destroyed && go.transform._parent == null && !go.KeptOnLoad) Lifecycle.Destroy(go);
			GameObject.All.RemoveAll(g => g._destroyed);
		}

		// Quitting, once: OnApplicationQuit, then every object is destroyed (OnDisable/OnDestroy), then PlayerPrefs are written.
		internal static void Shutdown()
		{
			if (_shutDown) return;
			_shutDown = true;
			SendToAll("OnApplicationQuit");
			foreach (GameObject go in GameObject.All.ToArray())
				if (!go._destroyed && go.transform._parent == null) Lifecycle.Destroy(go);
			PlayerPrefs.Save();
		}

		// Sends OnApplicationQuit / OnApplicationPause(bool) ... to every awake MonoBehaviour.
		internal static void SendToAll(string message, object arg = null) => Lifecycle.SendToAll(message, arg);

		internal static void ScheduleDestroy(Object obj, float delay)
		{
			if (obj is null) return;
			_toDestroy.Add((obj, Time.time + Math.Max(0f, delay)));
		}

		internal static void DestroyNow(Object obj) => Lifecycle.Destroy(obj);

		static void RunDestroys()
		{
			for (int guard = 0; guard < 10; guard++)
			{
				var due = _toDestroy.FindAll(d => d.due <= Time.time);
				if (due.Count == 0) break;
				_toDestroy.RemoveAll(d => d.due <= Time.time);
				foreach ((Object obj, float _) in due) Lifecycle.Destroy(obj);
			}
			GameObject.All.RemoveAll(g => g._destroyed);
		}
	}
}
