// Stands in for the engine's component lifecycle: Awake/OnEnable/Start/OnDisable/OnDestroy and destruction.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Headless
{
	internal static class Lifecycle
	{
		// Live MonoBehaviours in creation order (destroyed ones are dropped once a frame).
		internal static readonly List<MonoBehaviour> Behaviours = new List<MonoBehaviour>();
		static readonly List<MonoBehaviour> _pendingStart = new List<MonoBehaviour>();

		// Unity's AddComponent: required components first, serializer defaults, then Awake/OnEnable when active.
		internal static Component AddComponent(GameObject go, Type type)
		{
			if (type == typeof(Transform)) return go.transform;
			if (type == typeof(RectTransform)) return ToRect(go);
			// Only m_Type0 is read, so a RequireComponent's second and third types are never
			// added, while Unity adds all three; a type marked [DisallowMultipleComponent] is also
			// added again here, where Unity refuses it and logs an error.
			foreach (RequireComponent req in type.GetCustomAttributes<RequireComponent>(true))
				if (FindRaw(go, req.m_Type0) == null) AddComponent(go, req.m_Type0);
			Component c = CreateRaw(go, type);
			Serializer.FillDefaults(c);
			if (c is MonoBehaviour mb && go.activeInHierarchy) Wake(mb);
			return c;
		}

		// A component attached to go without any message.
		internal static Component CreateRaw(GameObject go, Type type)
		{
			var c = (Component)Activator.CreateInstance(type, true);
			c._gameObject = go;
			go.Components.Add(c);
			if (c is MonoBehaviour mb) Behaviours.Add(mb);
			return c;
		}

		internal static Component FindRaw(GameObject go, Type t)
		{
			foreach (Component c in go.Components)
				if (!c._destroyed && t.IsInstanceOfType(c)) return c;
			return null;
		}

		// Unity swaps the Transform for a RectTransform when one is added.
		static RectTransform ToRect(GameObject go)
		{
			Transform old = go.transform;
			if (old is RectTransform r) return r;
			var rt = new RectTransform();
			rt.Attach(go);
			rt._parent = old._parent;
			if (old._parent is not null) old._parent._children[old._parent._children.IndexOf(old)] = rt;
			foreach (Transform c in old._children) { c._parent = rt; rt._children.Add(c); }
			rt.localPosition = old.localPosition;
			rt.localRotation = old.localRotation;
			rt.localScale = old.localScale;
			go.Components[0] = rt;
			go.SetTransform(rt);
			old._destroyed = true;
			return rt;
		}

		// Awake (once) then OnEnable when enabled; Start is queued for the next Update.
		internal static void Wake(MonoBehaviour mb)
		{
			if (!mb._awoken)
			{
				mb._awoken = true;
				Messages.Lifecycle(mb, "Awake");
			}
			if (mb._enabled && !mb._destroyed && mb._gameObject.activeInHierarchy) Enable(mb);
		}

		static void Enable(MonoBehaviour mb)
		{
			if (mb._live) return;
			mb._live = true;
			Messages.Lifecycle(mb, "OnEnable");
			if (!mb._started && !mb._startQueued) { mb._startQueued = true; _pendingStart.Add(mb); }
		}

		internal static void EnabledChanged(Behaviour b)
		{
			if (!(b is MonoBehaviour mb) || mb._destroyed || !mb._awoken || !mb._gameObject.activeInHierarchy) return;
			if (mb._enabled) Enable(mb);
			else Disable(mb);
		}

		static void Disable(MonoBehaviour mb)
		{
			if (!mb._live) return;
			mb._live = false;
			Messages.Lifecycle(mb, "OnDisable");
		}

		// Called after a GameObject's activeInHierarchy changed (SetActive or a new parent).
		internal static void ActiveChanged(GameObject go, bool nowActive)
		{
			var list = new List<MonoBehaviour>();
			CollectActive(go, list);
			foreach (MonoBehaviour mb in list)
			{
				if (mb._destroyed || mb._gameObject.activeInHierarchy != nowActive) continue;
				if (nowActive) Wake(mb);
				else
				{
					Disable(mb);
					Coroutines.StopAll(mb);
				}
			}
		}

		// MonoBehaviours of go and of its descendants that are active themselves.
		static void CollectActive(GameObject go, List<MonoBehaviour> list)
		{
			foreach (Component c in go.Components.ToArray())
				if (c is MonoBehaviour mb) list.Add(mb);
			foreach (Transform t in go.transform._children.ToArray())
				if (t._gameObject.activeSelf) CollectActive(t._gameObject, list);
		}

		internal static void RunStarts()
		{
			if (_pendingStart.Count == 0) return;
			MonoBehaviour[] due = _pendingStart.ToArray();
			foreach (MonoBehaviour mb in due)
			{
				if (mb._destroyed) { _pendingStart.Remove(mb); continue; }
				if (mb._started || !mb.isActiveAndEnabled) continue;
				mb._started = true;
				_pendingStart.Remove(mb);
				Messages.Lifecycle(mb, "Start");
			}
			_pendingStart.RemoveAll(m => m._destroyed || m._started);
		}

		// Calls a per-frame message on every active and enabled MonoBehaviour that was started.
		internal static void RunUpdate(string message)
		{
			Behaviours.RemoveAll(b => b._destroyed);
			foreach (MonoBehaviour mb in Behaviours.ToArray())
				if (mb._started && !mb._destroyed && mb._enabled && mb._gameObject.activeInHierarchy)
					Messages.Lifecycle(mb, message);
		}

		// Sends a message (OnApplicationQuit) to every live MonoBehaviour on an active object.
		internal static void SendToAll(string message)
		{
			foreach (MonoBehaviour mb in Behaviours.ToArray())
				if (!mb._destroyed && mb._awoken && mb._gameObject.activeInHierarchy)
					Messages.Call(mb, message, null, out _, true);
		}

		internal static void Destroy(Object obj)
		{
			if (obj is null || obj._destroyed) return;
			if (obj is GameObject go) DestroyGameObject(go);
			else if (obj is Transform) Debug.LogError("Destroying the transform component is not permitted.");
			else if (obj is Component c) DestroyComponent(c, true);
			else obj._destroyed = true;
		}

		static void DestroyGameObject(GameObject go)
		{
			var list = new List<MonoBehaviour>();
			if (go.activeInHierarchy)
			{
				CollectActive(go, list);
				foreach (MonoBehaviour mb in list)
					if (!mb._destroyed) Disable(mb);
			}
			var all = new List<GameObject>();
			CollectTree(go, all);
			foreach (GameObject g in all)
				foreach (Component c in g.Components.ToArray())
					if (c is MonoBehaviour mb && !mb._destroyed && mb._awoken) Messages.Lifecycle(mb, "OnDestroy");
			go.transform._parent?._children.Remove(go.transform);
			go.transform._parent = null;
			foreach (GameObject g in all)
			{
				foreach (Component c in g.Components) DestroyComponent(c, false);
				g._destroyed = true;
			}
		}

		static void CollectTree(GameObject go, List<GameObject> all)
		{
			all.Add(go);
			foreach (Transform t in go.transform._children) CollectTree(t._gameObject, all);
		}

		static void DestroyComponent(Component c, bool messages)
		{
			if (c._destroyed) return;
			if (c is MonoBehaviour mb)
			{
				if (messages && mb._awoken)
				{
					Disable(mb);
					Messages.Lifecycle(mb, "OnDestroy");
				}
				Coroutines.StopAll(mb);
			}
			c._destroyed = true;
			if (messages) c._gameObject.Components.Remove(c);
		}

		// Components of go (and its children or parents) assignable to type.
		internal static List<Component> Collect(GameObject go, Type type, bool children, bool includeInactive, bool parents)
		{
			var list = new List<Component>();
			if (parents)
			{
				for (Transform t = go.transform; t != null; t = t._parent)
					if (includeInactive || ActiveForQuery(t._gameObject)) AddOf(t._gameObject, type, list);
			}
			else if (children) CollectChildren(go, type, includeInactive, list);
			else AddOf(go, type, list);
			return list;
		}

		static void CollectChildren(GameObject go, Type type, bool includeInactive, List<Component> list)
		{
			if (!includeInactive && !ActiveForQuery(go)) return;
			AddOf(go, type, list);
			foreach (Transform t in go.transform._children) CollectChildren(t._gameObject, type, includeInactive, list);
		}

		static void AddOf(GameObject go, Type type, List<Component> list)
		{
			foreach (Component c in go.Components)
				if (!c._destroyed && type.IsInstanceOfType(c)) list.Add(c);
		}

		// Active along its parents (a prefab template counts as active here, as in Unity).
		static bool ActiveForQuery(GameObject go)
		{
			for (Transform t = go.transform; t != null; t = t._parent)
				if (!t._gameObject.activeSelf) return false;
			return true;
		}

		internal static T[] ToArray<T>(List<Component> list)
		{
			var a = new T[list.Count];
			for (int i = 0; i < a.Length; i++) a[i] = (T)(object)list[i];
			return a;
		}

		internal static void Clear()
		{
			Behaviours.Clear();
			_pendingStart.Clear();
		}
	}
}
