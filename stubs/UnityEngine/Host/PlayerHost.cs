// Stands in for the Unity player host: where the project and the app's data folder are, and the quit flag.
using System;
using System.IO;

namespace UnityEngine.Headless
{
	public static class PlayerHost
	{
		static string _dataPath;
		static string _projectDir;

		static PlayerHost()
		{
			PlayerLoop.Resetting += () => QuitRequested = false;
		}

		/// <summary>The app's data folder (persistentDataPath): set by the player's --data option, else env RB_DATA_DIR.</summary>
		public static string DataPath
		{
			get
			{
				if (_dataPath == null)
				{
					_dataPath = Environment.GetEnvironmentVariable("RB_DATA_DIR");
					if (string.IsNullOrEmpty(_dataPath))
						_dataPath = Path.Combine(Path.GetTempPath(), "rb-data");
				}
				Directory.CreateDirectory(_dataPath);
				return _dataPath;
			}
			set { _dataPath = value == null ? null : Path.GetFullPath(value); }
		}

		/// <summary>The folder holding Game.sln (env RB_PROJECT_DIR, else found upwards from the current directory or the executable).</summary>
		public static string ProjectDir
		{
			get
			{
				if (_projectDir == null)
				{
					_projectDir = Environment.GetEnvironmentVariable("RB_PROJECT_DIR");
					if (string.IsNullOrEmpty(_projectDir))
						_projectDir = FindUp(Directory.GetCurrentDirectory()) ?? FindUp(AppContext.BaseDirectory) ?? Directory.GetCurrentDirectory();
				}
				return _projectDir;
			}
			set { _projectDir = value == null ? null : Path.GetFullPath(value); }
		}

		/// <summary>Set by Application.Quit (and the console's quit): the loop stops.</summary>
		public static bool QuitRequested { get; set; }

		/// <summary>Opens objects the host built for the first scene: their unwired fields get placeholders, as a scene file would
		/// hold them, then they are activated (Awake, OnEnable) in the order given.</summary>
		public static void OpenFirstScene(params GameObject[] roots)
		{
			foreach (GameObject root in roots)
			{
				// The inspector values the scene holds for this object (Assets/Scenes/<object>.scene, descriptor lines).
				string file = Path.Combine(Application.dataPath, "Scenes", root.name + ".scene");
				Component first = Array.Find(root.GetComponents<Component>(), c => !Serializer.IsEngine(c.GetType()));
				var wired = File.Exists(file) ? Prefab.Apply(root, file, first) : new System.Collections.Generic.HashSet<(Component, string)>();
				foreach (Component c in root.GetComponentsInChildren<Component>(true))
					if (!Serializer.IsEngine(c.GetType()))
						Placeholders.Fill(c, name => wired.Contains((c, name)));
			}
			foreach (GameObject root in roots)
				root.SetActive(true);
		}

		static string FindUp(string dir)
		{
			for (var d = new DirectoryInfo(dir); d != null; d = d.Parent)
			{
				if (File.Exists(Path.Combine(d.FullName, "Game.sln")))
					return d.FullName;
			}
			return null;
		}
	}
}
