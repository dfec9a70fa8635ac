// Stands in for UnityEngine.PlayerPrefs: a JSON file in persistentDataPath, written on Save and on quit.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		class Store
		{
			public Dictionary<string, int> Ints { get; set; } = new Dictionary<string, int>();
			public Dictionary<string, string> Strings { get; set; } = new Dictionary<string, string>();
		}

		static Store _store;
		static string _loadedFrom;

		// A reset is like a restart: what was not saved is gone.
		static PlayerPrefs()
		{
			Headless.PlayerLoop.Resetting += () => _store = null;
		}

		static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

		// Loaded on first use, and again when persistentDataPath changes (tests use fresh folders).
		static Store Data
		{
			get
			{
				string path = FilePath;
				if (_store == null || _loadedFrom != path)
				{
					_loadedFrom = path;
					_store = File.Exists(path) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(path)) : new Store();
				}
				return _store;
			}
		}

		public static bool HasKey(string key) => Data.Ints.ContainsKey(key) || Data.Strings.ContainsKey(key);

		public static void DeleteKey(string key)
		{
			Data.Ints.Remove(key);
			Data.Strings.Remove(key);
		}

		public static int GetInt(string key, int defaultValue = 0) => Data.Ints.TryGetValue(key, out var v) ? v : defaultValue;
		public static string GetString(string key, string defaultValue = "") => Data.Strings.TryGetValue(key, out var v) ? v : defaultValue;

		public static void SetInt(string key, int value)
		{
			DeleteKey(key);
			Data.Ints[key] = value;
		}

		public static void SetString(string key, string value)
		{
			DeleteKey(key);
			Data.Strings[key] = value ?? "";
		}

		public static void Save()
		{
			if (_store == null)
				return;
			File.WriteAllText(_loadedFrom, JsonSerializer.Serialize(_store));
		}
	}
}
