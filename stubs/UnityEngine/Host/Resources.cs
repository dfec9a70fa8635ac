// Stands in for UnityEngine.Resources, ResourceRequest and TextAsset: files under Assets/Resources, blank art.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine.Headless;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		readonly byte[] _bytes;

		internal TextAsset(byte[] bytes) { _bytes = bytes; }

		public string text => Encoding.UTF8.GetString(_bytes);
		public override string ToString() => text;
	}

	public class ResourceRequest : AsyncOperation
	{
		readonly string _path;
		readonly Type _type;
		readonly int _frame = Time.frameCount;

		internal ResourceRequest(string path, Type type) { _path = path; _type = type; }

		public Object asset { get; private set; }

		// Completes on the frame after the request.
		internal override void Poll()
		{
			if (Time.frameCount <= _frame) return;
			asset = Resources.Load(_path, _type);
			Complete();
		}
	}

	public static class Resources
	{
		static readonly string[] _textExtensions = { ".txt", ".bytes", ".json" };
		// Loaded assets by file (or by path and type for blank art), so a path gives the same asset each time.
		static readonly Dictionary<string, Object> _cache = new Dictionary<string, Object>();

		static Resources()
		{
			PlayerLoop.Resetting += () => _cache.Clear();
		}

		public static Object Load(string path) => Load(path, typeof(Object));
		public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

		public static Object Load(string path, Type type)
		{
			bool any = type == typeof(Object);
			string file = FilePath(path);
			if ((any || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type)) && File.Exists(file + ".prefab"))
			{
				var prefab = (GameObject)Cached(file + ".prefab", () => Prefab.Load(path, file + ".prefab"));
				return typeof(Component).IsAssignableFrom(type) ? prefab.GetComponent(type) : prefab;
			}
			if (any || type == typeof(TextAsset))
			{
				foreach (string ext in _textExtensions)
					if (File.Exists(file + ext))
						return Cached(file + ext, () => new TextAsset(File.ReadAllBytes(file + ext)) { name = Path.GetFileName(path) });
			}
			// Art is never shipped: art types give a blank asset, and an untyped path under Icon/ stands for a texture.
			if (any && path.StartsWith("Icon/", StringComparison.Ordinal))
				type = typeof(Texture2D);
			return Cached(path + "|" + type.Name, () => Placeholders.BlankAsset(type, Path.GetFileName(path)));
		}

		static Object Cached(string key, Func<Object> load)
		{
			if (!_cache.TryGetValue(key, out Object asset) || asset == null)
				_cache[key] = asset = load();
			return asset;
		}

		public static ResourceRequest LoadAsync(string path, Type type) => new ResourceRequest(path, type);
		public static ResourceRequest LoadAsync<T>(string path) where T : Object => new ResourceRequest(path, typeof(T));

		// Assets are not held elsewhere: forgetting the cached ones is enough.
		public static void UnloadAsset(Object assetToUnload)
		{
			foreach (var pair in new List<KeyValuePair<string, Object>>(_cache))
				if (ReferenceEquals(pair.Value, assetToUnload))
					_cache.Remove(pair.Key);
		}

		public static AsyncOperation UnloadUnusedAssets()
		{
			_cache.Clear();
			var op = new AsyncOperation();
			op.Complete();
			return op;
		}

		static string FilePath(string path) => Path.Combine(Application.dataPath, "Resources", path);
	}
}
