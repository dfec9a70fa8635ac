using System;
using System.Collections;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

// AssetBundleMgr's update path against a server stand-in that serves a version file and bundles.
public class AssetBundleTests
{
	static readonly string[] Tables = { "ClientConfig", "Scene", "Object", "Map", "Item", "Skin", "GachaBox", "Shop", "Sound", "Component", "Text", "Effect", "Reward", "Color" };

	// A bundle in the engine stand-in's format: a zip of named text assets.
	static void WriteBundle(string path, string entry, string text)
	{
		File.Delete(path);
		using ZipArchive zip = ZipFile.Open(path, ZipArchiveMode.Create);
		using var writer = new StreamWriter(zip.CreateEntry(entry).Open());
		writer.Write(text);
	}

	static void WriteVersion(string dir, int version, string itemHash)
	{
		string hashs = string.Join(",", Array.ConvertAll(Tables, t => $"{{\"AssetBundleName\":\"{t.ToLower()}datatable\",\"Hash128\":\"{(t == "Item" ? itemHash : "h1")}\"}}"));
		File.WriteAllText(Path.Combine(dir, "AssetVersion.txt"), $"{{\"Version\":{version},\"Hashs\":[{hashs}]}}");
	}

	// Runs a coroutine of the game on Persistent and clicks OK on the download warning.
	static void RunToEnd(IEnumerator routine)
	{
		bool done = false;
		IEnumerator Wrap() { yield return routine; done = true; }
		Persistent.Instance.StartCoroutine(Wrap());
		Assert.True(TestGame.WaitFor(() => done || TestGame.Screen().Contains(Common.TextLoader.GetText("UI_DataWarning"))));
		if (!done)
			TestGame.Run("click OkButton");
		Assert.True(TestGame.WaitFor(() => done));
	}

	static DataMgr LoadTablesFromBundles()
	{
		var data = new DataMgr();
		bool done = false;
		IEnumerator Wrap() { yield return data.LoadAssetBundleDataTables(); done = true; }
		Persistent.Instance.StartCoroutine(Wrap());
		Assert.True(TestGame.WaitFor(() => done));
		return data;
	}

	[Fact]
	public void UpdateDownloadsChangedBundlesAndTablesLoadFromThem()
	{
		TestGame.Boot();
		Assert.True(TestGame.WaitFor(() => GameMgr.Instance != null && GameMgr.DataMgr.TextDataMgr.GetDataCount() > 0));

		// The server's assets: version file, manifest bundle "Android" and one bundle per table (item and skin use color's).
		string assets = TestGame.NewDataDir(), dir = Path.Combine(assets, "Android");
		Directory.CreateDirectory(dir);
		WriteVersion(dir, 1, "h1");
		WriteBundle(Path.Combine(dir, "Android"), "AssetBundleManifest", string.Join("\n", Array.ConvertAll(Tables, t => t.ToLower() + "datatable" + (t is "Item" or "Skin" ? ": colordatatable" : ""))));
		foreach (string t in Tables)
			WriteBundle(Path.Combine(dir, t.ToLower() + "datatable"), t + "DataTable.txt", File.ReadAllText($"{Application.dataPath}/Resources/DataTable/{t}DataTable.txt"));
		int port = StartServer(assets);
		Persistent.ServerPolicy.AssetHost = $"http://localhost:{port}/assets";

		// First start: everything is new, downloaded, cached and loaded.
		RunToEnd(AssetBundleMgr.Init());
		Assert.Equal("1", Persistent.AppVersionMgr.AssetVersion);
		Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "Android", "itemdatatable")));
		DataMgr data = LoadTablesFromBundles();
		Assert.Equal(GameMgr.DataMgr.ItemDataMgr.GetDataCount(), data.ItemDataMgr.GetDataCount());
		Assert.Equal(GameMgr.DataMgr.TextDataMgr.GetData("UI_Notice").EN, data.TextDataMgr.GetData("UI_Notice").EN);
		Assert.Equal(0, data.ProbabilityDataMgr.GetDataCount());

		// Next start with version 2: only the bundle whose hash changed comes from the server, the rest from the cache.
		foreach (string t in Tables)
			AssetBundleMgr.UnloadAssetBundle(t.ToLower() + "datatable");
		AssetBundleMgr.UnloadAssetBundle("Android");
		Assert.False(AssetBundleMgr.IsExist("skindatatable"));
		WriteVersion(dir, 2, "h2");
		WriteBundle(Path.Combine(dir, "itemdatatable"), "ItemDataTable.txt", CryptMgr.Encrypt("[{\"ID\":1}]"));
		File.Delete(Path.Combine(dir, "textdatatable"));
		RunToEnd(AssetBundleMgr.Init());
		Assert.Equal("2", Persistent.AppVersionMgr.AssetVersion);
		data = LoadTablesFromBundles();
		Assert.Equal(1, data.ItemDataMgr.GetDataCount());
		Assert.Equal(GameMgr.DataMgr.TextDataMgr.GetDataCount(), data.TextDataMgr.GetDataCount());

		// Version 3 whose changed bundle the server fails to give: the cached one and version 2 stay, for a retry.
		foreach (string t in Tables)
			AssetBundleMgr.UnloadAssetBundle(t.ToLower() + "datatable");
		AssetBundleMgr.UnloadAssetBundle("Android");
		WriteVersion(dir, 3, "h3");
		File.Delete(Path.Combine(dir, "itemdatatable"));
		RunToEnd(AssetBundleMgr.Init());
		Assert.Equal("2", Persistent.AppVersionMgr.AssetVersion);
		Assert.Equal(1, LoadTablesFromBundles().ItemDataMgr.GetDataCount());
	}

	// A second server stand-in on a free port serving the given assets folder.
	static int StartServer(string assets)
	{
		var probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		TestGame.RunServer(port, assets);
		return port;
	}
}
