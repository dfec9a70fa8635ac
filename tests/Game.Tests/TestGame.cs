using System;
using System.IO;
using System.Net.Http;
using System.Reflection;
using System.Threading;
using UnityEngine.Headless;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Boots the game in-process the way the player does, with the server stand-in on its shipped port.
static class TestGame
{
	static bool _serverStarted;

	public static string NewDataDir()
	{
		string dir = Path.Combine(Path.GetTempPath(), "rb-test-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		return dir;
	}

	public static void Boot(string dataDir = null)
	{
		StartServer();
		PlayerLoop.Reset();
		// A new process starts with the lobby's remembered menu and map cleared.
		RB.Mediator.LastMenu = default;
		RB.Mediator.LastMapData = default;
		PlayerHost.DataPath = dataDir ?? NewDataDir();
		Directory.SetCurrentDirectory(PlayerHost.ProjectDir);
		Plugins.Billing.Install();
		Program.BuildFirstScene();
	}

	// Runs console commands and returns what they printed.
	public static string Run(params string[] commands)
	{
		var output = new StringWriter();
		TextWriter old = System.Console.Out;
		System.Console.SetOut(output);
		try
		{
			foreach (string command in commands)
				UnityEngine.Headless.Console.Execute(command);
		}
		finally
		{
			System.Console.SetOut(old);
		}
		return output.ToString();
	}

	public static string Screen() => Run("screen");

	// Through the title (terms, nickname) until its start button is on, as a new player.
	public static void LogIn(string nickname, string dataDir = null)
	{
		Boot(dataDir);
		Assert.True(WaitFor(() => Screen().Contains("TermsPopup(Clone)/AgreeButton")));
		Run("click AgreeButton");
		Assert.True(WaitFor(() => Screen().Contains("input  Persistent/GeneralPopup/InputField")));
		Run("type InputField " + nickname, "click OkButton");
		Assert.True(WaitFor(() => Screen().Contains("button TitleScene/NextSceneButton\n")));
	}

	// Through the title into the lobby (terms and nickname on a fresh install), until its UI is built and the
	// last menu is back; the day's notice is left open.
	public static LobbyScene EnterLobby(string dataDir = null, bool fresh = true)
	{
		if (fresh)
			LogIn("Bunny", dataDir);
		else
		{
			Boot(dataDir);
			Assert.True(WaitFor(() => Screen().Contains("button TitleScene/NextSceneButton\n")));
		}
		Run("click NextSceneButton");
		return WaitForLobby();
	}

	// Until the lobby's UI is built (its last step wires the top dock) and the last menu is back.
	public static LobbyScene WaitForLobby()
	{
		Assert.True(WaitFor(() => UnityEngine.Object.FindObjectOfType<LobbyScene>()?.TopDock.OnClick != null));
		Run("wait 0.5");
		return UnityEngine.Object.FindObjectOfType<LobbyScene>();
	}

	// From the lobby (notice closed), the level's map details as its level button opens them, then beforePlay and Play.
	public static RB.RabbitScene StartLevel(int mapId, Action beforePlay = null)
	{
		LobbyScene lobby = EnterLobby();
		Run("click OkButton");
		lobby.MapDetailPopup.Init(GameMgr.DataMgr.MapDataMgr.GetData(mapId));
		Run("wait 1");
		beforePlay?.Invoke();
		Run("click PlayButton");
		Assert.True(WaitFor(() => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "RabbitScene" && GameMgr.IsPlay()));
		return RB.Mediator.RabbitScene;
	}

	// Presses the pad's buttons (F, B, L, R), each followed by frames until the hop ends.
	public static void Move(string directions)
	{
		foreach (char direction in directions)
		{
			string name = direction switch { 'F' => "Forward", 'B' => "Back", 'L' => "Left", _ => "Right" };
			Assert.DoesNotContain("Exception", Run("click " + name, "wait 0.02"));
			Assert.True(WaitFor(() => RB.Mediator.Player.PlayerObject.CurrentMoveState == MoveState.Idle, 3));
		}
	}

	// Frames until the condition holds (at most the given seconds of game time).
	public static bool WaitFor(Func<bool> condition, float seconds = 20f)
	{
		for (float t = 0; t < seconds; t += 1f / 60f)
		{
			if (condition())
				return true;
			PlayerLoop.RunFrame();
		}
		return condition();
	}

	static void StartServer()
	{
		if (_serverStarted)
			return;
		_serverStarted = true;
		if (!PortOpen(5080))
			RunServer(5080);
	}

	// Runs the server stand-in in-process on the port with its shipped config, the tests' records, and the assets folder if given.
	public static void RunServer(int port, params string[] assets)
	{
		MethodInfo main = Assembly.Load("Server").EntryPoint;
		string dir = Path.GetDirectoryName(main.Module.Assembly.Location);
		string records = Path.Combine(PlayerHost.ProjectDir, "tests", "Game.Tests", "records.json");
		string[] args = [port.ToString(), Path.Combine(dir, "config.json"), records, .. assets];
		new Thread(() => main.Invoke(null, new object[] { args })) { IsBackground = true }.Start();
		for (int i = 0; i < 100 && !PortOpen(port); i++)
			Thread.Sleep(50);
	}

	// An HTTP request rather than a bare connection: the listener does not like connections closed unanswered.
	static bool PortOpen(int port)
	{
		try
		{
			using var client = new HttpClient { Timeout = TimeSpan.FromSeconds(2) };
			client.GetAsync($"http://127.0.0.1:{port}/").GetAwaiter().GetResult();
			return true;
		}
		catch (Exception)
		{
			return false;
		}
	}
}
