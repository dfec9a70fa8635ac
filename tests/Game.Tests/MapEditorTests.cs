using System;
using System.IO;
using System.Linq;
using RB;
using UnityEngine;
using UnityEngine.Headless;
using UnityEngine.SceneManagement;
using Xunit;

public class MapEditorTests
{
	// The editor scene opened as the player's --scene does, with the current directory in a temp folder
	// (the editor writes its raw copies to ../DataTable/RawMapData beside it)
	static string OpenEditor()
	{
		string root = Path.Combine(Path.GetTempPath(), "rb-edit-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(Path.Combine(root, "DataTable", "RawMapData"));
		Directory.CreateDirectory(Path.Combine(root, "proj"));
		TestGame.Boot();
		PlayerLoop.Reset();
		Directory.SetCurrentDirectory(Path.Combine(root, "proj"));
		SceneManager.LoadScene("MapEditScene");
		Assert.True(TestGame.WaitFor(() => SceneManager.GetActiveScene().name == "MapEditScene", 1f));
		return root;
	}

	static string Objects() => string.Join("\n", TestGame.Screen().Split('\n').Where(l => l.StartsWith("solid  ")));

	// TotalBounds over renderers found only below the children: the box holds them, not the origin too
	[Fact]
	public void RecursiveBoundsHoldOnlyTheRenderers()
	{
		var bounds = new GameObject("Root").AddComponent<TotalBounds>();
		var child = new GameObject("Child");
		child.transform.SetParent(bounds.transform, false);
		var leaf = new GameObject("Leaf");
		leaf.transform.SetParent(child.transform, false);
		leaf.transform.position = new Vector3(4, 2, 6);
		leaf.AddComponent<MeshRenderer>();
		bounds.CalcBoundsRecursive();
		Assert.Equal((new Vector3(4, 2, 6), Vector3.zero), (bounds.TotalBound.center, bounds.TotalBound.size));
	}

	[Fact]
	public void ResavingEveryShippedMapLeavesItUnchanged()
	{
		string root = OpenEditor();
		try
		{
			// On a copy of the shipped maps, under the temp current directory
			string shipped = Path.Combine(PlayerHost.ProjectDir, "Assets", "Resources", "DataTable", "MapData");
			string copy = Path.Combine(root, "proj", "Assets", "Resources", "DataTable", "MapData");
			Directory.CreateDirectory(copy);
			foreach (string file in Directory.GetFiles(shipped, "*.txt"))
				File.Copy(file, Path.Combine(copy, Path.GetFileName(file)));
			TestGame.Run("send MapEditScene ResaveAllMapFiles");
			foreach (string file in Directory.GetFiles(shipped, "*.txt"))
			{
				string name = Path.GetFileName(file), text = File.ReadAllText(file);
				Assert.True(text == File.ReadAllText(Path.Combine(copy, name)), name);
				// and the raw copy it writes beside the project is the map's plain JSON
				Assert.True(CryptMgr.Decrypt(text) == File.ReadAllText(Path.Combine(root, "DataTable", "RawMapData", name)), name);
			}
		}
		finally
		{
			Directory.SetCurrentDirectory(PlayerHost.ProjectDir);
			Directory.Delete(root, true);
		}
	}

	[Fact]
	public void GenerateAddSaveClearLoadGivesTheSameMap()
	{
		string root = OpenEditor();
		try
		{
			TestGame.Run("set MapEditScene Width 5", "set MapEditScene Height 4", "send MapEditScene GenerateDefaultMap",
				"send MapEditScene Add 2, 0.5, 1", "set MapEditScene CurrentObject Prefab/Static/Deco_Flower.prefab", "send MapEditScene Add 0, 0.5, 3",
				"set MapEditScene CurrentObject Prefab/Static/Carrot.prefab", "send MapEditScene Add 1, 0.5, 2");
			string made = Objects();
			Assert.Contains("solid  Deco_Flower(Clone) (0.00, 1.00, 3.00)", made);
			Assert.Contains("Tile_Grass(Clone) x21", made);
			Assert.Contains(" 2,1,1", made);
			Assert.Contains("solid  Carrot(Clone) (1.00, 1.00, 2.00)", made);

			string file = Path.Combine(root, "MyMap.txt");
			TestGame.Run("set MapEditScene MapName MyMap", $"send MapEditScene SaveMapFile {file} MyMap", "send MapEditScene ClearMap");
			Assert.Equal("", Objects());
			Assert.True(File.Exists(Path.Combine(root, "DataTable", "RawMapData", "MyMap.txt")));
			TestGame.Run($"send MapEditScene LoadMapFile {file}");
			Assert.Equal(made, Objects());

			// The carrot's id, freed before a load, is not handed to a new object of the loaded map
			TestGame.Run("send MapEditScene Remove 1, 1, 2", $"send MapEditScene LoadMapFile {file}");
			Assert.DoesNotContain("Exception", TestGame.Run("send MapEditScene Add 4, 0.5, 3"));
			Assert.Equal(new[] { 11, 19 }, RabbitObjectMgr.MapObjects.Values.Where(o => o.name.StartsWith("Carrot")).Select(o => o.GetIndex()).OrderBy(i => i));

			// A decoration, and a carrot, replaced by another decoration become that one
			TestGame.Run("set MapEditScene CurrentObject Prefab/Static/Deco_Stump.prefab", "send MapEditScene Replace 0, 1, 3", "send MapEditScene Replace 4, 1, 3");
			Assert.Contains("solid  Deco_Stump(Clone) (0.00, 1.00, 3.00)", Objects());
			Assert.Contains("solid  Deco_Stump(Clone) (4.00, 1.00, 3.00)", Objects());
		}
		finally
		{
			Directory.SetCurrentDirectory(PlayerHost.ProjectDir);
			Directory.Delete(root, true);
		}
	}
}
