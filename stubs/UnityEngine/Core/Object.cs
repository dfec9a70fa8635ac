// Stands in for UnityEngine.Object: Unity's null rules, Instantiate, Destroy, Find.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		static int _nextId;
		[NonSerialized] internal int _instanceId = NextId();
		internal static int NextId() => System.Threading.Interlocked.Increment(ref _nextId);
		[NonSerialized] internal bool _destroyed;
		[NonSerialized] string _name = "";

		/// <summary>
		/// A destroyed object still returns its stored name here, while Unity throws when name is
		/// read after destruction.
		/// </summary>
		public virtual string name { get => _name; set => _name = value; }

		public int GetInstanceID() => _instanceId;
		public override int GetHashCode() => _instanceId;
		public override bool Equals(object other) => other is Object o ? this == o : other == null && IsNull(this);
		public override string ToString() => name + " (" + GetType().FullName + ")";

		static bool IsNull(Object o) => ReferenceEquals(o, null) || o._destroyed;
		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => !IsNull(o);

		public static Object Instantiate(Object original) => Headless.ObjectCloner.Instantiate(original, null, false);
		public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace) => Headless.ObjectCloner.Instantiate(original, parent, instantiateInWorldSpace);
		public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);
		public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Instantiate((Object)original, parent, false);
		public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object => (T)Instantiate((Object)original, parent, worldPositionStays);

		public static void Destroy(Object obj) => Headless.PlayerLoop.ScheduleDestroy(obj);
		public static void DestroyImmediate(Object obj) => Headless.Lifecycle.Destroy(obj);
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			// Unity applies DontDestroyOnLoad only to root objects and warns for a child; this
			// stub instead keeps the child's whole root.
			if (go != null) go.transform.root.gameObject.KeptOnLoad = true;
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			List<Object> all = FindAll(typeof(T), false);
			return all.Count > 0 ? (T)all[0] : null;
		}
		public static T[] FindObjectsOfType<T>() where T : Object => (T[])FindObjectsOfType(typeof(T));
		// Returns an array of the element type, so "as Camera[]" works as in Unity.
		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = FindAll(type, false);
			Array arr = Array.CreateInstance(type, found.Count);
			for (int i = 0; i < found.Count; i++) arr.SetValue(found[i], i);
			return (Object[])arr;
		}

		// All live GameObjects / components of a type, in creation order (for Find and the other stand-in parts).
		internal static List<Object> FindAll(Type type, bool includeInactive)
		{
			var list = new List<Object>();
			foreach (GameObject go in GameObject.All)
			{
				if (go._destroyed || (!includeInactive && !go.activeInHierarchy)) continue;
				if (type.IsInstanceOfType(go)) { list.Add(go); continue; }
				foreach (Component c in go.Components)
					if (!c._destroyed && type.IsInstanceOfType(c)) list.Add(c);
			}
			return list;
		}
	}
}
