// Stands in for prefab assets: reads the plain-text .prefab descriptor into an inactive template GameObject.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;

namespace UnityEngine.Headless
{
	internal static class Prefab
	{
		static readonly Dictionary<string, Type> _types = new Dictionary<string, Type>();

		// Lines: a component class name; "field = value" for the last component; "event <state> <seconds> <Method>"; # comments.
		internal static GameObject Load(string path, string file)
		{
			GameObject go = GameObject.CreateAsset(Path.GetFileName(path));
			Component current = null;
			int lineNo = 0;
			foreach (string raw in File.ReadAllLines(file))
			{
				lineNo++;
				string line = raw.Trim();
				if (line.Length == 0 || line.StartsWith("#"))
					continue;
				int eq = line.IndexOf('=');
				if (eq > 0)
				{
					if (current == null || !SetMember(current, line.Substring(0, eq).Trim(), line.Substring(eq + 1).Trim()))
						Debug.LogError($"{file}:{lineNo}: cannot set '{line}'");
					continue;
				}
				string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
				if (words[0] == "event" && words.Length == 4)
				{
					Animator animator = go.GetComponent<Animator>() ?? go.AddComponent<Animator>();
					animator.AddEvent(words[1], float.Parse(words[2], CultureInfo.InvariantCulture), words[3]);
					continue;
				}
				Type type = FindType(line, typeof(Component));
				if (type == null)
				{
					Debug.LogError($"{file}:{lineNo}: no component class '{line}'");
					continue;
				}
				current = go.GetComponent(type) ?? go.AddComponent(type);
			}
			foreach (Component c in go.GetComponents<Component>())
				Placeholders.Fill(c);
			return go;
		}

		// A class of that name (or full name) deriving from baseType, among the loaded assemblies.
		internal static Type FindType(string name, Type baseType)
		{
			if (_types.TryGetValue(name, out Type found) && found != null && baseType.IsAssignableFrom(found))
				return found;
			found = null;
			foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
			{
				if (asm != typeof(Object).Assembly && !Array.Exists(asm.GetReferencedAssemblies(), n => n.Name == "UnityEngine"))
					continue;
				Type[] types;
				try { types = asm.GetTypes(); }
				catch (ReflectionTypeLoadException e) { types = e.Types; }
				foreach (Type t in types)
					if (t != null && !t.IsAbstract && (t.Name == name || t.FullName == name) && baseType.IsAssignableFrom(t))
						found = t;
				if (found != null)
					break;
			}
			_types[name] = found;
			return found;
		}

		// Sets a field or property (any access level) from its text form.
		static bool SetMember(object target, string name, string value)
		{
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
			for (Type t = target.GetType(); t != null; t = t.BaseType)
			{
				FieldInfo f = t.GetField(name, flags | BindingFlags.DeclaredOnly);
				if (f != null)
				{
					f.SetValue(target, Convert(value, f.FieldType));
					return true;
				}
				PropertyInfo p = t.GetProperty(name, flags | BindingFlags.DeclaredOnly);
				if (p != null && p.CanWrite)
				{
					p.SetValue(target, Convert(value, p.PropertyType));
					return true;
				}
			}
			return false;
		}

		// Text to int, float, bool, string, enum or Vector2/3 ("x, y[, z]").
		internal static object Convert(string value, Type type)
		{
			if (type == typeof(string))
				return value;
			if (type.IsEnum)
				return Enum.Parse(type, value, true);
			if (type == typeof(Vector2) || type == typeof(Vector3))
			{
				float[] v = Array.ConvertAll(value.Split(','), s => float.Parse(s, CultureInfo.InvariantCulture));
				return type == typeof(Vector2) ? new Vector2(v[0], v[1]) : (object)new Vector3(v[0], v[1], v[2]);
			}
			return System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
		}
	}
}
