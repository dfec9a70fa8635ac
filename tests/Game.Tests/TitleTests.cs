using Common;
using RB;
using UnityEngine.Headless;
using Xunit;

// The title screen: version check against the server policy, terms, nickname and login.
public class TitleTests
{
	static bool StartEnabled() => TestGame.Screen().Contains("button TitleScene/NextSceneButton\n");

	static bool PopupShows(string key) => TestGame.Screen().Contains("GeneralPopup/Content: \"" + TextLoader.GetText(key) + "\"");

	static bool ToastShows(string key) => TestGame.Screen().Contains("Toaster/ToastText: \"" + TextLoader.GetText(key) + "\"");

	// A fresh data folder up to the nickname popup, the terms agreed on the way.
	static void BootToNickname(string data)
	{
		TestGame.Boot(data);
		Assert.True(TestGame.WaitFor(() => TestGame.Screen().Contains("TermsPopup(Clone)/AgreeButton")));
		Assert.False(StartEnabled());
		// The back key does not close the terms
		TestGame.Run("key Escape", "wait 1");
		Assert.Contains("TermsPopup(Clone)/AgreeButton", TestGame.Screen());
		TestGame.Run("click AgreeButton");
		Assert.True(TestGame.WaitFor(() => PopupShows("UI_LocalNicknameDesc")));
	}

	[Fact]
	public void NewUserAgreesNamesAndReachesLobbyAndReloadKeepsAccount()
	{
		string data = TestGame.NewDataDir();
		BootToNickname(data);
		TestGame.Run("type InputField Bunny", "click OkButton");
		Assert.True(TestGame.WaitFor(StartEnabled));
		Assert.Equal(40001, GameMgr.AccountMgr.GetCurrentSkinId());
		// The backdrop map is built and playing, its start point hidden.
		Assert.True(TestGame.WaitFor(() => GameMgr.GetGameState() == GameMgr.GameState.Play));
		Assert.NotEmpty(RabbitObjectMgr.MapObjects);
		var startPoint = Assert.Single(RabbitObjectMgr.MapObjects.Values, o => o.GetSubType() == StaticObject.StaticType.StartPoint.ToString());
		Assert.False(startPoint.GameObject.activeSelf);

		TestGame.Run("click NextSceneButton");
		Assert.True(TestGame.WaitFor(() => TestGame.Screen().Contains("TopDock/NicknameText: \"Bunny\"")));
		TestGame.Run("quit");

		// Same data folder: no terms, no nickname popup, the same account.
		TestGame.Boot(data);
		Assert.True(TestGame.WaitFor(StartEnabled));
		Assert.DoesNotContain("TermsPopup", TestGame.Screen());
		Assert.False(PopupShows("UI_LocalNicknameDesc"));
		Assert.Equal("Bunny", GameMgr.AccountMgr.GetNickname());
	}

	[Fact]
	public void NicknameOutsideTwoToSixteenCharactersOrWithABarToastsAndAsksAgain()
	{
		BootToNickname(TestGame.NewDataDir());
		// '|' separates the cloud record's uuid (the nickname) from its data
		foreach (string name in new[] { "a", new string('b', 17), "Bun|ny" })
		{
			Persistent.Instance.Toaster.ToastText.text = "";
			TestGame.Run("type InputField " + name, "click OkButton", "wait 0.5");
			Assert.True(ToastShows("UI_NicknameLimit"));
			Assert.True(PopupShows("UI_LocalNicknameDesc"));
			Assert.False(StartEnabled());
		}
		string longest = new string('c', 16);
		TestGame.Run("type InputField " + longest, "click OkButton");
		Assert.True(TestGame.WaitFor(StartEnabled));
		Assert.Equal(longest, GameMgr.AccountMgr.GetNickname());
	}

	[Fact]
	public void FirstStartLoadsTheLinkedDataOnce()
	{
		string data = TestGame.NewDataDir(), fresh = TestGame.NewDataDir();
		TestGame.LogIn("Bunny", data);
		GameMgr.AccountMgr.AddGachaData(50001, 2);
		GameMgr.AccountMgr.AddItemData(new DataClass.UserItemData { ItemId = 1, Amount = 1 });
		bool saved = false;
		GameMgr.AccountMgr.SaveData(() => saved = true, null);
		Assert.True(TestGame.WaitFor(() => saved));
		TestGame.Run("quit");

		// A new install with that data linked: the load offer, then the account as saved
		System.IO.File.Copy(System.IO.Path.Combine(data, "PlayGames.json"), System.IO.Path.Combine(fresh, "PlayGames.json"));
		TestGame.Boot(fresh);
		Assert.True(TestGame.WaitFor(() => TestGame.Screen().Contains("TermsPopup(Clone)/AgreeButton")));
		TestGame.Run("click AgreeButton");
		Assert.True(TestGame.WaitFor(() => PopupShows("UI_LoadDataConfirm")));
		TestGame.Run("click OkButton");
		Assert.True(TestGame.WaitFor(StartEnabled));
		Assert.Equal(2, GameMgr.AccountMgr.GetUserGachaBoxData(1).Amount);
		Assert.Equal(1, GameMgr.AccountMgr.GetUserGachaBoxData().Count);
	}

	[Fact]
	public void VersionCheckPassesOnMatchAndAsksForUpdateOnMismatch()
	{
		// The server's ReleaseVersion equals AppVersion.ini's: the title goes on to the terms.
		TestGame.Boot();
		Assert.True(TestGame.WaitFor(() => TestGame.Screen().Contains("TermsPopup(Clone)")));
		Assert.Equal(Persistent.ServerPolicy.ReleaseVersion, Persistent.AppVersionMgr.AppVersion);

		// Any other client version: the update popup, whose OK opens the store and quits.
		Persistent.AppVersionMgr.AppVersion = "1.0.1";
		Persistent.Instance.StartCoroutine(Persistent.Instance.CheckAppVersion());
		Assert.True(TestGame.WaitFor(() => PopupShows("UI_NeedUpdate")));
		string output = TestGame.Run("click OkButton", "wait 4");
		Assert.Contains("OpenURL", output);
		Assert.True(PlayerHost.QuitRequested);
	}
}
