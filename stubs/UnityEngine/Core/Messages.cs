// Stands in for the engine's message dispatch: methods found by name at any access level.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

namespace UnityEngine.Headless
{
	internal static class Messages
	{
		// A message method and its parameter type (null when it takes none).
		readonly struct Target
		{
			public readonly MethodInfo Method;
			public readonly Type Param;
			public Target(MethodInfo m, Type p) { Method = m; Param = p; }
		}

		static readonly Dictionary<(Type, string), Target[]> _cache = new Dictionary<(Type, string), Target[]>();

		// Instance methods of that name with 0 or 1 parameter, most derived first.
		static Target[] Find(Type type, string name)
		{
			if (_cache.TryGetValue((type, name), out Target[] found)) return found;
			var list = new List<Target>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					ParameterInfo[] ps = m.GetParameters();
					if (m.Name != name || ps.Length > 1 || m.ContainsGenericParameters) continue;
					if (list.Exists(x => x.Method.GetBaseDefinition() == m.GetBaseDefinition())) continue;
					list.Add(new Target(m, ps.Length == 1 ? ps[0].ParameterType : null));
				}
			found = list.ToArray();
			_cache[(type, name)] = found;
			return found;
		}

		// Calls a parameterless lifecycle message; an IEnumerator result (e.g. IEnumerator Start) runs as a coroutine.
		internal static void Lifecycle(MonoBehaviour mb, string name)
		{
			foreach (Target t in Find(mb.GetType(), name))
				if (t.Param == null) { Invoke(mb, t, null, true); return; }
		}

		internal static object Call(MonoBehaviour mb, string name, object arg, out bool found, bool startCoroutine)
		{
			Target[] ts = Find(mb.GetType(), name);
			found = ts.Length > 0;
			if (!found) return null;
			Target m = ts[0];
			foreach (Target x in ts)
				if ((x.Param != null) == (arg != null)) { m = x; break; }
			return Invoke(mb, m, arg, startCoroutine);
		}

		static object Invoke(MonoBehaviour mb, Target t, object arg, bool startCoroutine)
		{
			object[] args = null;
			if (t.Param != null)
				args = new[] { arg == null || t.Param.IsInstanceOfType(arg) ? arg
					: t.Param.IsEnum && arg is string s ? Enum.Parse(t.Param, s, true)
					: Convert.ChangeType(arg, t.Param, CultureInfo.InvariantCulture) };
			try
			{
				object r = t.Method.Invoke(mb, args);
				if (startCoroutine && r is IEnumerator e) Coroutines.Start(mb, e, null);
				return r;
			}
			catch (TargetInvocationException ex)
			{
				Debug.LogException(ex.InnerException);
				return null;
			}
		}

		internal static void Send(GameObject go, string name, object arg, SendMessageOptions options)
		{
			bool any = false;
			// Receivers are called whatever the GameObject's active state; Unity sends no message
			// to an inactive GameObject.
			foreach (Component c in go.Components.ToArray())
			{
				if (c is not MonoBehaviour mb || mb._destroyed) continue;
				Call(mb, name, arg, out bool found, true);
				any |= found;
			}
			if (!any && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + name + " has no receiver!");
		}
	}
}
