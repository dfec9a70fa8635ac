// Stands in for UnityEngine.SceneManagement: a scene is a root GameObject carrying the MonoBehaviour named like it.
using System;
using System.Collections.Generic;
using UnityEngine.Headless;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single = 0, Additive = 1 }

	public struct Scene
	{
		public string name { get; internal set; }
	}

	public static class SceneManager
	{
		static Scene _active;

		static SceneManager()
		{
			PlayerLoop.Resetting += () => _active = default;
		}

		public static Scene GetActiveScene() => _active;

		// As in Unity, the scene is loaded on the next frame.
		public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) => new SceneLoad(sceneName, mode, false);

		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) => new SceneLoad(sceneName, mode, true);

		sealed class SceneLoad : AsyncOperation
		{
			readonly string _name;
			readonly LoadSceneMode _mode;
			readonly bool _async;
			readonly int _frame = Time.frameCount;

			internal SceneLoad(string name, LoadSceneMode mode, bool async)
			{
				_name = name;
				_mode = mode;
				_async = async;
			}

			// An async load stops at 0.9 until allowSceneActivation.
			internal override void Poll()
			{
				if (Time.frameCount <= _frame)
					return;
				Progress = 0.9f;
				if (_async && !allowSceneActivation)
					return;
				Load(_name, _mode);
				Complete();
			}
		}

		static void Load(string sceneName, LoadSceneMode mode)
		{
			Type type = Prefab.FindType(sceneName, typeof(MonoBehaviour));
			if (type == null)
			{
				Debug.LogError($"Scene '{sceneName}' couldn't be loaded: no MonoBehaviour class of that name.");
				return;
			}
			if (mode == LoadSceneMode.Single)
				PlayerLoop.UnloadScene();
			System.Console.WriteLine("[Scene] " + sceneName);

			// Built inactive so that every placeholder exists before Awake, as when a scene file is read.
			GameObject root = GameObject.CreateBare(sceneName, false);
			Component scene = root.AddComponent(type);
			// The inspector values the scene holds, in the prefab descriptor's lines (Assets/Scenes/<name>.scene).
			string file = System.IO.Path.Combine(Application.dataPath, "Scenes", sceneName + ".scene");
			var wired = System.IO.File.Exists(file) ? Prefab.Apply(root, file, scene) : new HashSet<(Component, string)>();
			Placeholders.Fill(scene, name => wired.Contains((scene, name)));
			if (mode == LoadSceneMode.Single)
				_active = new Scene { name = sceneName };
			// A scene holds a main camera: the first camera of the scene is tagged so when none is.
			if (Camera.main == null && root.GetComponentsInChildren<Camera>(true) is Camera[] cameras && cameras.Length > 0)
				cameras[0].gameObject.tag = "MainCamera";
			root.SetActive(true);
		}
	}
}
