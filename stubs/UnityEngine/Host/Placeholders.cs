// Stands in for what scenes and prefabs would hold: blank objects for null serialized UnityEngine.Object fields.
using System;
using System.Reflection;

namespace UnityEngine.Headless
{
	internal static class Placeholders
	{
		const int MaxDepth = 3;

		// Fills the null serialized Object fields of a game component (and of its plain serialized classes).
		internal static void Fill(Component component) => Fill(component, component.gameObject, 0);

		// As Fill, leaving alone the fields a descriptor wired (set, "null" or "self").
		internal static void Fill(Component component, Func<string, bool> wired) => Fill(component, component.gameObject, 0, wired);

		static void Fill(object target, GameObject owner, int depth, Func<string, bool> wired = null)
		{
			if (depth >= MaxDepth || target == null)
				return;
			foreach (FieldInfo f in Serializer.Fields(target.GetType()))
			{
				if (Serializer.IsEngine(f.DeclaringType) || f.IsDefined(typeof(HideInInspector), false) || (wired != null && wired(f.Name)))
					continue;
				Type t = f.FieldType;
				object value = f.GetValue(target);
				if (value is Object o ? o != null : value != null)
				{
					if (!(value is Object) && !(value is string) && !t.IsValueType && !t.IsArray && !(value is System.Collections.IList))
						Fill(value, owner, depth + 1);
					continue;
				}
				if (!typeof(Object).IsAssignableFrom(t))
					continue;
				Object blank = typeof(Component).IsAssignableFrom(t) || t == typeof(GameObject)
					? Child(owner, f.Name, t, depth)
					: BlankAsset(t, f.Name);
				if (blank != null)
					f.SetValue(target, blank);
			}
		}

		// A child GameObject named after the field, carrying the field's component type; a game component
		// that the owner or an ancestor carries (e.g. the scene's own class) is referred to instead, as in a scene.
		internal static Object Child(GameObject owner, string name, Type type, int depth)
		{
			if (type.IsAbstract)
				return null;
			for (Transform t = owner.transform; t != null && !Serializer.IsEngine(type); t = t.parent)
				if (Lifecycle.FindRaw(t.gameObject, type) is Component up)
					return up;
			// Under a prefab template the placeholder is part of the asset, not of the scene.
			var go = owner.transform.root.gameObject.IsAsset ? GameObject.CreateAsset(name) : new GameObject(name);
			go.IsPlaceholder = true;
			go.transform.SetParent(owner.transform, false);
			return type == typeof(GameObject) ? go : Attach(go, type, depth);
		}

		// The component of that type on go, added blank (its fields filled) when missing.
		internal static Component Attach(GameObject go, Type type, int depth)
		{
			Component c = Lifecycle.FindRaw(go, type);
			if (c != null)
				return c;
			c = go.AddComponent(type);
			if (!Serializer.IsEngine(type))
				Fill(c, go, depth + 1);
			return c;
		}

		// A blank Texture2D, AudioClip, Material, Mesh or Sprite; null for other types.
		internal static Object BlankAsset(Type type, string name)
		{
			Object blank = null;
			if (type == typeof(Texture) || type == typeof(Texture2D))
				blank = new Texture2D(64, 64);
			else if (type == typeof(Sprite))
				blank = new Sprite();
			else if (type == typeof(AudioClip) || type == typeof(Material) || type == typeof(Mesh))
				blank = (Object)Activator.CreateInstance(type, true);
			if (blank != null)
				blank.name = name;
			return blank;
		}
	}
}
