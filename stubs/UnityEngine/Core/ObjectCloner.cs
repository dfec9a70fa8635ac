// Stands in for the engine's Instantiate: a deep copy of a GameObject tree with references inside it remapped.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Headless
{
	internal static class ObjectCloner
	{
		static readonly MethodInfo _memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

		internal static Object Instantiate(Object original, Transform parent, bool worldStays)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original as GameObject ?? (original as Component)?.gameObject;
			if (src == null)
			{
				// An asset (material, mesh...): a copy with its own identity and its own lists.
				var asset = (Object)_memberwiseClone.Invoke(original, null);
				asset._instanceId = Object.NextId();
				Serializer.CopyFields(original, asset, new Dictionary<object, object>(ReferenceEqualityComparer.Instance));
				asset.name = original.name + "(Clone)";
				return asset;
			}

			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			var pairs = new List<(Component, Component)>();
			GameObject copy = CopyTree(src, map, pairs);
			foreach ((Component from, Component to) in pairs)
			{
				Serializer.CopyFields(from, to, map);
				if (from is Behaviour b) ((Behaviour)to)._enabled = b._enabled;
				Serializer.FillDefaults(to);
			}
			copy.name = src.name + "(Clone)";

			Transform t = copy.transform, s = src.transform;
			if (parent == null || worldStays)
			{
				t.localPosition = s.position;
				t.localRotation = s.rotation;
				t.localScale = s.lossyScale;
			}
			if (parent != null)
			{
				if (worldStays) t.SetParent(parent, true);
				else { t._parent = parent; parent._children.Add(t); }
			}
			// An original that is an asset template is always activated on copy, whereas Unity
			// gives the clone the original's own active state.
			copy.SetActive(src.IsAsset || src.activeSelf);
			return original is GameObject ? copy : (Object)map[original];
		}

		// New GameObjects (inactive root) with components created but not woken.
		static GameObject CopyTree(GameObject src, Dictionary<object, object> map, List<(Component, Component)> pairs)
		{
			GameObject go = GameObject.CreateBare(src.name, src.transform is RectTransform);
			go.tag = src.tag;
			go.layer = src.layer;
			go.IsPlaceholder = src.IsPlaceholder;
			map[src] = go;
			map[src.transform] = go.transform;
			pairs.Add((src.transform, go.transform));
			foreach (Component c in src.Components)
			{
				if (c._destroyed || c is Transform) continue;
				Component n = Lifecycle.CreateRaw(go, c.GetType());
				map[c] = n;
				pairs.Add((c, n));
			}
			foreach (Transform child in src.transform._children)
			{
				if (child._destroyed) continue;
				GameObject cc = CopyTree(child._gameObject, map, pairs);
				cc.SetActiveRaw(child._gameObject.activeSelf);
				cc.transform._parent = go.transform;
				go.transform._children.Add(cc.transform);
			}
			return go;
		}
	}
}
