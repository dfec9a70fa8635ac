// Stands in for UnityEngine.GameObject: components, activation, tags, Find, messages.
using System;
using System.Collections.Generic;
using L = UnityEngine.Headless.Lifecycle;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		// Every live scene GameObject in creation order (asset templates are not listed).
		internal static readonly List<GameObject> All = new List<GameObject>();

		[NonSerialized] internal readonly List<Component> Components = new List<Component>();
		[NonSerialized] Transform _transform;
		[NonSerialized] bool _activeSelf = true;
		// Set by the scene/placeholder code: GetComponent<T>() adds a missing T.
		[NonSerialized] internal bool IsPlaceholder;
		// Set by DontDestroyOnLoad on the root.
		[NonSerialized] internal bool KeptOnLoad;
		// An asset template (prefab): never active in the hierarchy, not listed in All, Instantiate copies it active.
		[NonSerialized] internal bool IsAsset;

		public GameObject(string name) : this(name, false) { }

		GameObject(string name, bool asset, bool rect = false)
		{
			this.name = name;
			IsAsset = asset;
			_transform = rect ? new RectTransform() : new Transform();
			_transform.Attach(this);
			Components.Add(_transform);
			if (!asset) All.Add(this);
		}

		// A prefab template: components added to it do not wake up.
		internal static GameObject CreateAsset(string name) => new GameObject(name, true);
		// Used by Instantiate: a bare object with a Transform or RectTransform, inactive until the copy is done.
		internal static GameObject CreateBare(string name, bool rect)
		{
			var go = new GameObject(name, false, rect);
			go._activeSelf = false;
			return go;
		}

		public Transform transform => _transform;
		internal void SetTransform(Transform t) => _transform = t;
		public string tag { get; set; } = "Untagged";
		public int layer { get; set; }
		public bool activeSelf => _activeSelf;
		public bool activeInHierarchy => _activeSelf && !_destroyed && (_transform._parent is null ? !IsAsset : _transform._parent._gameObject.activeInHierarchy);

		public void SetActive(bool value)
		{
			if (_activeSelf == value) return;
			bool was = activeInHierarchy;
			_activeSelf = value;
			if (was != activeInHierarchy) L.ActiveChanged(this, !was);
		}
		internal void SetActiveRaw(bool value) => _activeSelf = value;

		public Component AddComponent(Type type) => L.AddComponent(this, type);
		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component GetComponent(Type type)
		{
			foreach (Component c in Components)
				if (!c._destroyed && type.IsInstanceOfType(c)) return c;
			if (IsPlaceholder && typeof(Component).IsAssignableFrom(type) && !type.IsAbstract)
				return AddComponent(type);
			return null;
		}
		public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
		public T[] GetComponents<T>() => L.ToArray<T>(L.Collect(this, typeof(T), false, true, false));
		public T GetComponentInChildren<T>(bool includeInactive = false) => (T)(object)First(L.Collect(this, typeof(T), true, includeInactive, false));
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => L.ToArray<T>(L.Collect(this, typeof(T), true, includeInactive, false));
		public Component GetComponentInParent(Type type) => First(L.Collect(this, type, false, false, true));
		public T GetComponentInParent<T>() => (T)(object)GetComponentInParent(typeof(T));
		public T[] GetComponentsInParent<T>(bool includeInactive = false) => L.ToArray<T>(L.Collect(this, typeof(T), false, includeInactive, true));
		static Component First(List<Component> list) => list.Count > 0 ? list[0] : null;

		public void SendMessage(string methodName) => SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
		public void SendMessage(string methodName, object value) => SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
		public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);
		public void SendMessage(string methodName, object value, SendMessageOptions options) => Headless.Messages.Send(this, methodName, value, options);

		// Finds an active GameObject by name, or by path "a/b/c" from a root.
		public static GameObject Find(string name)
		{
			if (name.Contains('/'))
			{
				string path = name.TrimStart('/');
				int slash = path.IndexOf('/');
				string rootName = slash < 0 ? path : path.Substring(0, slash);
				foreach (GameObject go in All.ToArray())
				{
					if (go._destroyed || go.transform.parent != null || go.name != rootName || !go.activeInHierarchy) continue;
					Transform t = slash < 0 ? go.transform : go.transform.Find(path.Substring(slash + 1));
					if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
				}
				return null;
			}
			foreach (GameObject go in All)
				if (!go._destroyed && go.name == name && go.activeInHierarchy) return go;
			return null;
		}
	}

	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }
}
