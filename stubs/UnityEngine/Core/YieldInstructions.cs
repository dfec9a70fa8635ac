// Stands in for Unity's yield instructions, Coroutine and AsyncOperation.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float Seconds;
		public WaitForSeconds(float seconds) { Seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForFixedUpdate : YieldInstruction { }

	// Waited on by the coroutine runner like a nested IEnumerator: one frame per MoveNext while keepWaiting.
	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current => null;
		public bool MoveNext() => keepWaiting;
		public virtual void Reset() { }
	}

	public sealed class WaitForSecondsRealtime : CustomYieldInstruction
	{
		readonly float _until;
		public WaitForSecondsRealtime(float time) { _until = Time.realtimeSinceStartup + time; }
		public override bool keepWaiting => Time.realtimeSinceStartup < _until;
	}

	public sealed class WaitUntil : CustomYieldInstruction
	{
		readonly Func<bool> _predicate;
		public WaitUntil(Func<bool> predicate) { _predicate = predicate; }
		public override bool keepWaiting => !_predicate();
	}

	public sealed class WaitWhile : CustomYieldInstruction
	{
		readonly Func<bool> _predicate;
		public WaitWhile(Func<bool> predicate) { _predicate = predicate; }
		public override bool keepWaiting => _predicate();
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour Owner;
		internal IEnumerator Routine;
		internal string Name;
		internal readonly Stack<IEnumerator> Stack = new Stack<IEnumerator>();
		internal Headless.WaitKind Kind;
		internal object Waiting;
		internal float Until;
		internal int ReadyFrame;
		internal bool Done;
		internal readonly List<Coroutine> Waiters = new List<Coroutine>();
		internal Coroutine() { }
	}

	// A background operation; subclasses finish it with Complete() from the main thread (Poll runs each frame).
	public class AsyncOperation : YieldInstruction
	{
		internal static readonly List<AsyncOperation> Pending = new List<AsyncOperation>();

		bool _done;
		Action<AsyncOperation> _completed;

		public AsyncOperation() { Pending.Add(this); }

		public bool isDone => _done;
		public float progress { get => _done ? 1f : Progress; }
		internal float Progress;
		public bool allowSceneActivation { get; set; } = true;

		public event Action<AsyncOperation> completed
		{
			add { if (_done) value(this); else _completed += value; }
			remove => _completed -= value;
		}

		internal void Complete()
		{
			if (_done) return;
			_done = true;
			Pending.Remove(this);
			_completed?.Invoke(this);
		}

		// Called once a frame while not done; override to check for completion and call Complete().
		internal virtual void Poll() { }
	}
}
