// The start: does the Unity host's part. It builds what the first scene holds, the Persistent object with its
// managers and the GameMgr object, wires them as the scene file would, then runs the engine stand-in's loop with
// the console on standard input.
//   dotnet run --project player -- [--data <folder>] [--scene MapEditScene]
using System;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using Common;
using RB;
using UnityEngine;
using UnityEngine.Headless;
using UnityEngine.SceneManagement;
using Console = UnityEngine.Headless.Console;

public static class Program
{
	static void Main(string[] args)
	{
		string scene = null;
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			if (args[i] == "--data")
				PlayerHost.DataPath = args[i + 1];
			else if (args[i] == "--scene")
				scene = args[i + 1];
		}
		Directory.SetCurrentDirectory(PlayerHost.ProjectDir);
		Plugins.Billing.Install();

		Console.ScreenSections.Add(DescribeMap);
		if (scene != null)
		{
			// The scene class is looked up by name among loaded assemblies: the game's is loaded first
			RuntimeHelpers.RunClassConstructor(typeof(GameMgr).TypeHandle);
			SceneManager.LoadScene(scene);
		}
		else
			BuildFirstScene();

		Console.Run(System.Console.In);
	}

	// The first scene: Persistent (with its Manager's components, Toaster, GeneralPopup) and GameMgr.
	public static void BuildFirstScene()
	{
		var persistentObject = new GameObject("Persistent");
		persistentObject.SetActive(false);
		var persistent = persistentObject.AddComponent<Persistent>();
		var manager = Field(persistent, "_manager").GetValue(persistent);
		foreach (var name in new[] { "AnalyticsMgr", "DebugMgr", "AdsMgr", "LoadingMgr", "PaymentMgr", "SoundMgr", "AssetBundleMgr" })
		{
			var field = Field(manager, name);
			field.SetValue(manager, Child(persistentObject, name).AddComponent(field.FieldType));
		}
		persistent.Toaster = Child(persistentObject, "Toaster").AddComponent<Toaster>();
		persistent.GeneralPopup = Child(persistentObject, "GeneralPopup").AddComponent<GeneralPopup>();

		var gameMgrObject = new GameObject("GameMgr");
		gameMgrObject.SetActive(false);
		var gameMgr = gameMgrObject.AddComponent<GameMgr>();
		Field(gameMgr, "_rewardMgr").SetValue(gameMgr, gameMgrObject.AddComponent<RewardMgr>());
		Field(gameMgr, "_effectMgr").SetValue(gameMgr, gameMgrObject.AddComponent<EffectMgr>());
		gameMgrObject.AddComponent<RBPaymentMgr>();

		PlayerHost.OpenFirstScene(persistentObject, gameMgrObject);
	}

	// What a player sees of the map: every live map object but the tiles, with its tile index.
	static string DescribeMap()
	{
		var text = new System.Text.StringBuilder();
		foreach (RabbitObject obj in RabbitObjectMgr.MapObjects.Values)
		{
			if (obj != null && obj.gameObject.activeInHierarchy && obj.GetObjectType() != RabbitObjectType.Tile)
				text.AppendLine($"object {obj.name.Replace("(Clone)", "")} ({obj.GetObjectType()}) at tile {obj.CurrentIndex}");
		}
		return text.ToString();
	}

	static GameObject Child(GameObject parent, string name)
	{
		var child = new GameObject(name);
		child.transform.SetParent(parent.transform, false);
		return child;
	}

	static FieldInfo Field(object target, string name)
	{
		return target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
	}
}
