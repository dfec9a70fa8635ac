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

		// Lines: a component class name; "field = value" for the last component; "event <state> <seconds> <Method> [object]";
		// "onClick <button> <target> <Method> [argument]"; # comments.
		internal static GameObject Load(string path, string file)
		{
			GameObject go = GameObject.CreateAsset(Path.GetFileName(path));
			var wired = Apply(go, file, null);
			foreach (Component c in go.GetComponents<Component>())
				Placeholders.Fill(c, name => wired.Contains((c, name)));
			return go;
		}

		// Applies the descriptor's lines to go (field lines before any class line go to current); returns
		// the fields the lines wired, which placeholders leave alone.
		internal static HashSet<(Component, string)> Apply(GameObject go, string file, Component current)
		{
			var wired = new HashSet<(Component, string)>();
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
					string member = line.Substring(0, eq).Trim();
					if (current == null || !SetMember(current, member, line.Substring(eq + 1).Trim(), go))
						Debug.LogError($"{file}:{lineNo}: cannot set '{line}'");
					else
						wired.Add((current, member.Split('.')[0]));
					continue;
				}
				string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
				// An animation event of the root's animator, or of the animator on the object at that path (as in Reference)
				if (words[0] == "event" && (words.Length == 4 || words.Length == 5))
				{
					GameObject on = words.Length == 5 ? (GameObject)Reference(words[4], typeof(GameObject), go) : go;
					Animator animator = on.GetComponent<Animator>() ?? on.AddComponent<Animator>();
					animator.AddEvent(words[1], float.Parse(words[2], CultureInfo.InvariantCulture), words[3]);
					continue;
				}
				// A persistent onClick call set in the inspector: the button and the target object are paths as in Reference
				if (words[0] == "onClick" && (words.Length == 4 || words.Length == 5))
				{
					var button = (UI.Button)Reference(words[1], typeof(UI.Button), go);
					button.onClick.AddPersistentCall((GameObject)Reference(words[2], typeof(GameObject), go), words[3], words.Length == 5 ? words[4] : null);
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
			return wired;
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

		// Sets a field or property (any access level) from its text form. "A.B" sets B of the object in A
		// (a blank placeholder is made for an unset component; a struct is written back).
		internal static bool SetMember(object target, string name, string value, GameObject owner)
		{
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
			int dot = name.IndexOf('.');
			string head = dot < 0 ? name : name.Substring(0, dot);
			// "L.N.B": element N of a list of plain serialized objects, blank ones added up to N.
			if (target is System.Collections.IList list && dot > 0 && int.TryParse(head, out int index))
			{
				while (list.Count <= index)
					list.Add(Activator.CreateInstance(target.GetType().GetGenericArguments()[0]));
				return SetMember(list[index], name.Substring(dot + 1), value, owner);
			}
			for (Type t = target.GetType(); t != null; t = t.BaseType)
			{
				FieldInfo f = t.GetField(head, flags | BindingFlags.DeclaredOnly);
				PropertyInfo p = f == null ? t.GetProperty(head, flags | BindingFlags.DeclaredOnly) : null;
				Type type = f?.FieldType ?? p?.PropertyType;
				// A read-only property is only passed through to an object's member (e.g. "Camera.transform.localPosition")
				if (type == null || (f == null && !p.CanWrite && (dot < 0 || type.IsValueType)))
					continue;
				Action<object> set = v => { if (f != null) f.SetValue(target, v); else p.SetValue(target, v); };
				if (dot < 0)
				{
					set(Convert(value, type, owner));
					return true;
				}
				object inner = f != null ? f.GetValue(target) : p.GetValue(target);
				if (inner is Object o ? o == null : inner == null)
				{
					if (!typeof(Component).IsAssignableFrom(type))
						return false;
					set(inner = Placeholders.Child(owner, head, type, 0));
				}
				bool done = SetMember(inner, name.Substring(dot + 1), value, inner is Component c ? c.gameObject : owner);
				if (type.IsValueType)
					set(inner);
				return done;
			}
			return false;
		}

		// An object for a field: null for "null"; the owner itself for "self"; a copy of the prefab at that
		// Resources path under the owner; else the object at that path from the root (made blank when
		// missing). Then the field's component on it.
		static Object Reference(string path, Type type, GameObject owner)
		{
			GameObject go;
			// "path:Class" also puts that component on the object (e.g. an Image on an indicator the code switches)
			int colon = path.IndexOf(':');
			if (colon > 0)
			{
				go = (GameObject)Reference(path.Substring(0, colon), typeof(GameObject), owner);
				Placeholders.Attach(go, FindType(path.Substring(colon + 1), typeof(Component)), 0);
				return type == typeof(GameObject) ? go : Placeholders.Attach(go, type, 0);
			}
			if (path == "null")
				return null;
			// "<path>.prefab": the prefab asset itself, as a field holding a prefab (not an instance in the scene)
			if (path.EndsWith(".prefab"))
			{
				var asset = (GameObject)Resources.Load(path.Substring(0, path.Length - 7), typeof(GameObject));
				return type == typeof(GameObject) || asset == null ? asset : asset.GetComponent(type);
			}
			if (path == "self")
				go = owner;
			else if (Resources.Load(path, typeof(GameObject)) is GameObject prefab)
			{
				// Named like the prefab, as an instance placed in a scene
				go = (GameObject)Object.Instantiate(prefab, owner.transform);
				go.name = prefab.name;
			}
			else
			{
				go = owner.transform.root.gameObject;
				foreach (string part in path.Split('/'))
					go = go.transform.Find(part)?.gameObject ?? (GameObject)Placeholders.Child(go, part, typeof(GameObject), 0);
			}
			return type == typeof(GameObject) ? go : Placeholders.Attach(go, type, 0);
		}

		// Text to int, float, bool, string, enum, Vector2/3 ("x, y[, z]"), Color ("r, g, b[, a]"), an object (see
		// Reference) or an array ("item; item; ...").
		internal static object Convert(string value, Type type, GameObject owner = null)
		{
			if (type == typeof(string))
				return value;
			// A component picked in the editor's scene view at a world point "x,y,z" (see RaycastHit below)
			if (typeof(Component).IsAssignableFrom(type) && value.Contains(','))
				return ((RaycastHit)Convert(value, typeof(RaycastHit))).collider?.GetComponentInParent(type);
			if (typeof(Object).IsAssignableFrom(type))
				return Reference(value, type, owner);
			if (type.IsArray)
			{
				string[] items = value.Split(';');
				Array array = Array.CreateInstance(type.GetElementType(), items.Length);
				for (int i = 0; i < items.Length; i++)
					array.SetValue(Convert(items[i].Trim(), type.GetElementType(), owner), i);
				return array;
			}
			if (type.IsEnum)
				return Enum.Parse(type, value, true);
			if (type == typeof(RaycastHit))
			{
				// A click in the editor's scene view at a world point "x, y, z": the first face on the way from the view
				Vector3 at = (Vector3)Convert(value, typeof(Vector3));
				Physics.Raycast(new Ray(at + new Vector3(-5f, 10f, -10f), new Vector3(5f, -10f, 10f)), out RaycastHit hit, float.PositiveInfinity);
				return hit;
			}
			if (type == typeof(Vector2) || type == typeof(Vector3) || type == typeof(Color))
			{
				float[] v = Array.ConvertAll(value.Split(','), s => float.Parse(s, CultureInfo.InvariantCulture));
				if (type == typeof(Color))
					return new Color(v[0], v[1], v[2], v.Length > 3 ? v[3] : 1f);
				return type == typeof(Vector2) ? new Vector2(v[0], v[1]) : (object)new Vector3(v[0], v[1], v[2]);
			}
			return System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
		}
	}
}
