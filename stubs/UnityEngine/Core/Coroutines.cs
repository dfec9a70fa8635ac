// Stands in for the engine's coroutine scheduler.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.Headless
{
	internal enum WaitKind { Frame, Seconds, EndOfFrame, Fixed, Async, Coroutine }

	internal static class Coroutines
	{
		static readonly List<Coroutine> _all = new List<Coroutine>();
		internal static bool InEndOfFrame;

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string name)
		{
			if (routine == null) return null;
			if (owner._destroyed || !owner._gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var c = new Coroutine { Owner = owner, Name = name };
			c.Stack.Push(routine);
			_all.Add(c);
			Step(c);
			return c;
		}

		// Runs the coroutine until its next wait.
		static void Step(Coroutine c)
		{
			while (!c.Done)
			{
				IEnumerator top = c.Stack.Peek();
				bool moved;
				try { moved = top.MoveNext(); }
				catch (System.Exception e)
				{
					Debug.LogException(e);
					Finish(c);
					return;
				}
				if (c.Done) return;
				if (!moved)
				{
					c.Stack.Pop();
					if (c.Stack.Count == 0) { Finish(c); return; }
					continue;
				}
				object y = top.Current;
				c.Waiting = y;
				c.ReadyFrame = Time.frameCount + 1;
				switch (y)
				{
					case IEnumerator nested:
						c.Stack.Push(nested);
						continue;
					case Coroutine child:
						if (child.Done) continue;
						c.Kind = WaitKind.Coroutine;
						child.Waiters.Add(c);
						return;
					case WaitForSeconds w:
						c.Kind = WaitKind.Seconds;
						c.Until = Time.time + w.Seconds;
						return;
					case WaitForEndOfFrame _:
						c.Kind = WaitKind.EndOfFrame;
						c.ReadyFrame = InEndOfFrame ? Time.frameCount + 1 : Time.frameCount;
						return;
					case WaitForFixedUpdate _:
						c.Kind = WaitKind.Fixed;
						c.ReadyFrame = Time.FixedSteps + 1;
						return;
					case AsyncOperation _:
						c.Kind = WaitKind.Async;
						return;
					default:
						c.Kind = WaitKind.Frame;
						return;
				}
			}
		}

		static void Finish(Coroutine c)
		{
			c.Done = true;
			Coroutine[] waiters = c.Waiters.ToArray();
			c.Waiters.Clear();
			foreach (Coroutine w in waiters)
				if (!w.Done && !w.Owner._destroyed) Step(w);
		}

		// Resumes the coroutines whose wait of that phase is over (kind Frame covers seconds and async operations).
		internal static void Resume(WaitKind phase)
		{
			foreach (Coroutine c in _all.ToArray())
			{
				if (c.Done) continue;
				if (c.Owner._destroyed) { c.Done = true; continue; }
				bool ready;
				switch (c.Kind)
				{
					case WaitKind.Frame: ready = phase == WaitKind.Frame && Time.frameCount >= c.ReadyFrame; break;
					case WaitKind.Seconds: ready = phase == WaitKind.Frame && Time.frameCount >= c.ReadyFrame && Time.time >= c.Until; break;
					case WaitKind.Async: ready = phase == WaitKind.Frame && Time.frameCount >= c.ReadyFrame && ((AsyncOperation)c.Waiting).isDone; break;
					case WaitKind.EndOfFrame: ready = phase == WaitKind.EndOfFrame && Time.frameCount >= c.ReadyFrame; break;
					case WaitKind.Fixed: ready = phase == WaitKind.Fixed && Time.FixedSteps >= c.ReadyFrame; break;
					default: ready = false; break;
				}
				if (ready) Step(c);
			}
			_all.RemoveAll(c => c.Done);
		}

		internal static void Stop(MonoBehaviour owner, Coroutine handle)
		{
			if (handle != null && handle.Owner == owner) handle.Done = true;
		}

		internal static void Stop(MonoBehaviour owner, string name)
		{
			foreach (Coroutine c in _all)
				if (c.Owner == owner && c.Name == name) c.Done = true;
		}

		internal static void StopAll(MonoBehaviour owner)
		{
			foreach (Coroutine c in _all)
				if (c.Owner == owner) c.Done = true;
		}

		internal static void Clear() => _all.Clear();
	}
}
