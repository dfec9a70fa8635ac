// Stands in for the engine's serializer: which fields Unity keeps, default values on creation, copies for Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Headless
{
	internal static class Serializer
	{
		static readonly Assembly _engine = typeof(Object).Assembly;
		static readonly Dictionary<Type, FieldInfo[]> _fields = new Dictionary<Type, FieldInfo[]>();
		const int MaxDepth = 7;

		// Fields a copy carries: stand-in types keep all their state but [NonSerialized]; game types keep what
		// Unity serializes (public or [SerializeField], not readonly or [NonSerialized]).
		internal static FieldInfo[] Fields(Type type)
		{
			if (_fields.TryGetValue(type, out FieldInfo[] found)) return found;
			var list = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsNotSerialized) continue;
					if (IsEngine(t) || (!f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && IsCarried(f.FieldType)))
						list.Add(f);
				}
			found = list.ToArray();
			_fields[type] = found;
			return found;
		}

		internal static bool IsEngine(Type t) => t.Assembly == _engine;

		// A class that can be created empty (not an Object, delegate, string or array).
		static bool IsCreatable(Type t) =>
			t.IsClass && !t.IsAbstract && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t)
			&& t != typeof(string) && !t.IsArray && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null;

		// A [Serializable] plain class: the serializer creates it and copies it by value.
		static bool IsPlainClass(Type t) => IsCreatable(t) && t.IsSerializable && t.Assembly != typeof(object).Assembly;

		static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);

		static bool IsSerializable(Type t) =>
			t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || IsPlainClass(t)
			|| t.IsValueType;

		static bool IsCarried(Type t) =>
			IsSerializable(t) || (t.IsArray && t.GetArrayRank() == 1 && IsSerializable(t.GetElementType()))
			|| (IsList(t) && IsSerializable(t.GetGenericArguments()[0]));

		// On AddComponent: null serialized strings become "", plain classes get an instance, arrays and lists are empty.
		internal static void FillDefaults(object obj, int depth = 0)
		{
			if (depth > MaxDepth) return;
			foreach (FieldInfo f in Fields(obj.GetType()))
			{
				if (IsEngine(f.DeclaringType)) continue;
				Type t = f.FieldType;
				object v = f.GetValue(obj);
				if (v == null)
				{
					if (t == typeof(string)) f.SetValue(obj, "");
					else if (t.IsArray && t.GetArrayRank() == 1 && IsSerializable(t.GetElementType())) f.SetValue(obj, Array.CreateInstance(t.GetElementType(), 0));
					else if (IsList(t) && IsSerializable(t.GetGenericArguments()[0])) f.SetValue(obj, Activator.CreateInstance(t));
					else if (IsPlainClass(t))
					{
						object inst = Activator.CreateInstance(t, true);
						f.SetValue(obj, inst);
						FillDefaults(inst, depth + 1);
					}
				}
				else if (IsPlainClass(t) && !IsEngine(t)) FillDefaults(v, depth + 1);
			}
		}

		// Copies the carried fields of src into dst; references to objects of the copied tree go through map.
		internal static void CopyFields(object src, object dst, Dictionary<object, object> map)
		{
			foreach (FieldInfo f in Fields(src.GetType()))
				if (TryCopy(f.GetValue(src), map, IsEngine(f.DeclaringType), out object v)) f.SetValue(dst, v);
		}

		// False when the value is not carried (delegates): the copy keeps what its constructor set.
		// Stand-in state (engine) also deep-copies the stand-in's own classes (e.g. an event's listener list).
		static bool TryCopy(object v, Dictionary<object, object> map, bool engine, out object copy)
		{
			copy = v;
			if (v == null || v is string || v.GetType().IsValueType) return true;
			if (v is Object o) { if (map.TryGetValue(o, out object m)) copy = m; return true; }
			if (v is Delegate) return false;
			if (map.TryGetValue(v, out object done)) { copy = done; return true; }
			Type t = v.GetType();
			if (v is Array a)
			{
				Array n = Array.CreateInstance(t.GetElementType(), typeof(Delegate).IsAssignableFrom(t.GetElementType()) ? 0 : a.Length);
				for (int i = 0; i < n.Length; i++)
					if (TryCopy(a.GetValue(i), map, engine, out object e)) n.SetValue(e, i);
				copy = n;
				return true;
			}
			if (v is IList list && t.IsGenericType)
			{
				var n = (IList)Activator.CreateInstance(t);
				if (!typeof(Delegate).IsAssignableFrom(t.GetGenericArguments()[0]))
					foreach (object x in list)
						if (TryCopy(x, map, engine, out object e)) n.Add(e);
				copy = n;
				return true;
			}
			if (v is IDictionary dict && t.GetConstructor(Type.EmptyTypes) != null)
			{
				var n = (IDictionary)Activator.CreateInstance(t);
				foreach (DictionaryEntry x in dict)
					if (TryCopy(x.Value, map, engine, out object e)) n[x.Key] = e;
				copy = n;
				return true;
			}
			if (IsPlainClass(t) || (engine && IsEngine(t) && IsCreatable(t)))
			{
				object n = Activator.CreateInstance(t, true);
				map[v] = n;
				CopyFields(v, n, map);
				copy = n;
				return true;
			}
			return true;
		}
	}
}
