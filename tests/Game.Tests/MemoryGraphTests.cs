// Built as a debug build, so MemoryGraph.Init ([Conditional("UNITY_DEBUG")]) is called.
#define UNITY_DEBUG
using System;
using System.IO;
using Common;
using UnityEngine;
using Xunit;

public class MemoryGraphTests
{
	[Fact]
	public void MemoryGraphExportsAndImportsSnapsAndRedrawsAtOneSize()
	{
		AppContext.SetSwitch("System.Runtime.Serialization.EnableUnsafeBinaryFormatterSerialization", true);
		TestGame.Boot();
		Assert.True(TestGame.WaitFor(() => GameMgr.Instance != null));
		MemoryGraph.Init();
		MemoryGraph graph = MemoryGraph.Instance;

		graph.Snap("MANUAL", 0, false);
		MemoryDataNode last = graph.Snap("MANUAL", 0, true);
		string file = Directory.GetFiles(Application.temporaryCachePath, "MemorySnap_*.txt")[0];
		var nodes = graph.ImportBinaryTo(Path.GetFileName(file));
		Assert.Equal(2, nodes.Count);
		Assert.Equal(last.MonoUsed.Value, nodes.Last.Value.MonoUsed.Value);
		// The second snap fills the average column from the first.
		Assert.False(string.IsNullOrEmpty(graph.MonoUsedSize[(int)MemoryGraph.MemoryValueType.Average].text));

		graph.OnDraw();
		var line = graph.Root.transform.Find("graph_MANUAL").GetComponent<LineGraph>();
		Vector2 size = line.Property.MaxSize;
		Assert.True(size.x > 0 && size.y > 0);
		graph.OnDraw();
		Assert.Equal(size, line.Property.MaxSize);

		// An automatic snap takes a screenshot only when asked to.
		graph.AutoSnap("MANUAL", 0, false, false);
		TestGame.WaitFor(() => false, 0.1f);
		Assert.Empty(Directory.GetFiles(Application.temporaryCachePath, "*.png"));
		graph.AutoSnap("MANUAL", 0, false, true);
		Assert.True(TestGame.WaitFor(() => Directory.GetFiles(Application.temporaryCachePath, "*.png").Length == 1, 1f));
	}

	// A run that takes no screenshot keeps the one before it as the last to show.
	[Fact]
	public void LastScreenShotOutlivesARunWithoutOne()
	{
		TestGame.Boot();
		Assert.True(TestGame.WaitFor(() => GameMgr.Instance != null));
		MemoryGraph.Init();
		MemoryGraph.Instance.TakeScreenShot();
		MemoryGraph.Init();
		MemoryGraph.Init();
		string last = PlayerPrefs.GetString("MemorySnap_LastScreenShot");
		Assert.True(File.Exists(Path.Combine(Application.temporaryCachePath, last)));
	}
}
