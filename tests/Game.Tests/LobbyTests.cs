using Common;
using RB;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// Issue 13: lobby menus, notice, map list, map details, ranks and unlocking.
public class LobbyTests
{
	const string Popup = "SimpleMapDetailPopup(Clone)";

	static bool Shows(string text) => TestGame.Screen().Contains(text);

	static GameObject Root(LobbyScene lobby, LobbyScene.MainMenu menu) => lobby.MainMenuComponents.Roots[(int)menu];

	[Fact]
	public void LobbyShowsNoticeMenusMapsDetailsRanksAndPlaysAMap()
	{
		var lobby = TestGame.EnterLobby();
		Assert.Contains("GeneralPopup/Content: \"Welcome! New levels every month.\"", TestGame.Screen());
		TestGame.Run("click OkButton");

		// The shop slides in from the right while the play menu is away; only one menu stays.
		TestGame.Run("click Shop", "wait 0.1");
		Assert.True(Root(lobby, LobbyScene.MainMenu.Shop).GetComponent<RectTransform>().anchoredPosition.x > 0f);
		TestGame.Run("wait 1", "click Play", "wait 1");
		Assert.Equal(0f, Root(lobby, LobbyScene.MainMenu.Play).GetComponent<RectTransform>().anchoredPosition.x);
		Assert.False(Root(lobby, LobbyScene.MainMenu.Shop).activeSelf);

		// Visible maps in ShowOrder; locked ones show their cost instead of their name.
		string screen = TestGame.Screen();
		int first = screen.IndexOf("MapName: \"First Steps\""), second = screen.IndexOf("MapName: \"Push and Press\"");
		Assert.True(first >= 0 && first < second && second < screen.IndexOf("UnlockGoldPanel/Text: \"100\""));
		Assert.Contains("LevelButton(Clone) (not interactable)", screen);

		TestGame.Run("click LevelButton(Clone)#1", "wait 1", "click RankButton");
		Assert.True(TestGame.WaitFor(() => Shows("RankLabel(Clone)/Nickname: \"Clover (1005)\"")));
		Assert.Contains("MyRankLabel/Nickname: \"Bunny (-1)\"", TestGame.Screen());
		TestGame.Run("click RankButton");
		Assert.Contains("MapDetailPage/BestRecord: \"--:--.--\"", TestGame.Screen());
		Assert.Contains("MapDetailPage/RewardName: \"Gold x10\"", TestGame.Screen());

		TestGame.Run("click PlayButton");
		Assert.True(TestGame.WaitFor(() => SceneManager.GetActiveScene().name == "RabbitScene"));
		Assert.Equal(101, GameMgr.AccountMgr.GetCurrentMapId());

		// Back in the lobby the same day: the play menu and the map come back, the notice does not.
		Assert.True(TestGame.WaitFor(() => GameMgr.IsPlay()));
		TestGame.Run("click HomeButton");
		TestGame.WaitForLobby();
		Assert.Contains($"{Popup}/MapName: \"First Steps\"", TestGame.Screen());
		Assert.DoesNotContain("Welcome!", TestGame.Screen());
	}

	[Fact]
	public void UnlockTakesTheCostOnlyWhenGoldCoversItAndIsSaved()
	{
		string data = TestGame.NewDataDir();
		TestGame.EnterLobby(data);
		TestGame.Run("click OkButton", "click Play", "wait 1");
		GameMgr.AccountMgr.AddGold(99);

		// Map 103 costs 100: 99 is not enough.
		TestGame.Run("click LevelButton(Clone)#3", "wait 1", "click OkButton", "wait 0.5");
		Assert.Contains("ToastText: \"Not enough gold.\"", TestGame.Screen());
		Assert.True(GameMgr.AccountMgr.IsLocked(103));
		Assert.Equal(99, GameMgr.AccountMgr.GetGold());

		// With its previous map cleared the unlocked map opens, its name in place of its cost.
		GameMgr.AccountMgr.AddGold(1);
		GameMgr.AccountMgr.UpdateMapData(new DataClass.UserMapData { MapId = 102 });
		TestGame.Run("wait 2", "click LevelButton(Clone)#3", "wait 1", "click OkButton", "wait 1");
		Assert.False(GameMgr.AccountMgr.IsLocked(103));
		Assert.Equal(0, GameMgr.AccountMgr.GetGold());
		Assert.Contains("MapName: \"Doors and Bombs\"", TestGame.Screen());
		Assert.DoesNotContain("UnlockGoldPanel/Text: \"100\"", TestGame.Screen());

		TestGame.Run("quit");
		TestGame.EnterLobby(data, false);
		Assert.False(GameMgr.AccountMgr.IsLocked(103));
		Assert.Equal(0, GameMgr.AccountMgr.GetGold());
	}

	[Fact]
	public void ClearedMapShowsBestRecordAndRankPagesStopAtTheEnds()
	{
		LobbyScene lobby = TestGame.EnterLobby();
		var popup = lobby.MapDetailPopup;
		GameMgr.AccountMgr.UpdateMapData(new DataClass.UserMapData { MapId = 101, BestRecordMs = 15500, IsMissionClear = true });
		TestGame.Run("click OkButton", "click Play", "wait 1", "click LevelButton(Clone)#1", "wait 1");
		Assert.Contains("MapDetailPage/BestRecord: \"00:15.50\"", TestGame.Screen());
		TestGame.Run("click RankButton");
		Assert.True(TestGame.WaitFor(() => Shows("Nickname: \"Juniper (1012)\"")));
		Assert.False(popup.IsMaxPage);

		// 12 records: the second page holds the last three and is the last one.
		TestGame.Run("click NextPageButton");
		Assert.True(TestGame.WaitFor(() => Shows("Rank: \"12\"")));
		Assert.True(popup.IsMaxPage);
		TestGame.Run("click NextPageButton", "wait 1");
		Assert.Equal(1, popup.RankPage);

		TestGame.Run("click PrevPageButton");
		Assert.True(TestGame.WaitFor(() => Shows("Rank: \"1\"")));
		TestGame.Run("click PrevPageButton", "wait 1");
		Assert.Equal(0, popup.RankPage);

		// With the server out of reach the page stays usable and a toast tells of the error.
		Persistent.ConnectionMgr.WebHost = "http://localhost:1";
		TestGame.Run("click NextPageButton");
		Assert.True(TestGame.WaitFor(() => Shows("ToastText: \"An unknown error occurred.\"")));
		Assert.True(popup.NextPageButton.interactable);

		// Another menu: the open details go down before the slide starts.
		TestGame.Run("click Shop");
		Assert.True(TestGame.WaitFor(() => lobby.IsSliding, 1));
		Assert.True(popup.PopupEventHandler.IsPopDown);
	}
}
