// Stands in for the engine's player loop: one frame of 1/60 s in the engine's phase order.
using System;
using System.Collections.Generic;

namespace UnityEngine.Headless
{
	public static class PlayerLoop
	{
		static readonly List<Object> _toDestroy = new List<Object>();
		static bool _shutDown;

		// Other parts clear their static state here (Reset is for tests).
		internal static event Action Resetting;

		// inputs, FixedUpdate + physics, coroutines, Update, animators, LateUpdate, end of frame, destruction.
		public static void RunFrame()
		{
			Time.BeginFrame();
			Input.BeginFrame();
			Lifecycle.RunStarts();
			while (Time.BeginFixedStep())
			{
				Lifecycle.RunUpdate("FixedUpdate");
				Physics.Step(Time.FixedSeconds);
				Coroutines.Resume(WaitKind.Fixed);
				Time.EndFixedStep();
			}
			foreach (AsyncOperation op in AsyncOperation.Pending.ToArray()) op.Poll();
			Lifecycle.RunStarts();
			Coroutines.Resume(WaitKind.Frame);
			Lifecycle.RunUpdate("Update");
			Animator.TickAll(Time.deltaTime);
			Lifecycle.RunUpdate("LateUpdate");
			Coroutines.InEndOfFrame = true;
			Coroutines.Resume(WaitKind.EndOfFrame);
			Coroutines.InEndOfFrame = false;
			RunDestroys();
		}

		// Destroys every object (kept ones too) and clears time, input and the schedulers.
		public static void Reset()
		{
			DestroyRoots(true);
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
			DestroyRoots(false);
			GameObject.All.RemoveAll(g => g._destroyed);
		}

		static void DestroyRoots(bool keptToo)
		{
			foreach (GameObject go in GameObject.All.ToArray())
				if (!go._destroyed && go.transform._parent == null && (keptToo || !go.KeptOnLoad)) Lifecycle.Destroy(go);
		}

		// Quitting, once: OnApplicationQuit, then every object is destroyed (OnDisable/OnDestroy), then PlayerPrefs are written.
		internal static void Shutdown()
		{
			if (_shutDown) return;
			_shutDown = true;
			Lifecycle.SendToAll("OnApplicationQuit");
			DestroyRoots(true);
			PlayerPrefs.Save();
		}

		// Destroy: at the end of the frame.
		internal static void ScheduleDestroy(Object obj)
		{
			if (obj is not null) _toDestroy.Add(obj);
		}

		static void RunDestroys()
		{
			for (int guard = 0; guard < 10 && _toDestroy.Count > 0; guard++)
			{
				Object[] due = _toDestroy.ToArray();
				_toDestroy.Clear();
				foreach (Object obj in due) Lifecycle.Destroy(obj);
			}
			GameObject.All.RemoveAll(g => g._destroyed);
		}
	}
}
