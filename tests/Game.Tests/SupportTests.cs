/*
 * The tests drive the lobby's support menu with console clicks: the option toggles, the language
 * choice, saving and loading through the Play Games sign-in, a failed sign-in and the data-link
 * code with its countdown. Each checks the toast or popup text and the prefs, sound or account
 * state behind it.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Common;
using GooglePlayGames;
using RB;
using UnityEngine;
using Xunit;

// Issue 14: options, language, data link and data-link code of the lobby's support menu.
public class SupportTests
{
	[Fact]
	public void OptionTogglesToastPersistAndDriveTheSound()
	{
		TestGame.EnterLobby();
		TestGame.Run("click OkButton", "click Support", "wait 1", "click OptionButton", "wait 1",
			"click BgmButton", "wait 0.2");
		string screen = TestGame.Screen();
		Assert.Contains("ToastText: \"Music off\"", screen);
		Assert.Contains("OptionDetailPopup/BgmOffImage", screen);
		Assert.False(PlayerPrefsMgr.GetBool(OptionMgr.OptionType.BgmPlay.ToString(), true));
		// At least one audio source of the sound manager is silenced.
		Assert.Contains(Persistent.SoundMgr.GetComponents<AudioSource>(), s => s.volume == 0f);

		TestGame.Run("click ShadowButton", "wait 0.2");
		Assert.Contains("ToastText: \"Shadows off\"", TestGame.Screen());
		// The default of -1 makes a missing key fail rather than pass as 0.
		Assert.Equal(0, PlayerPrefsMgr.GetInt(OptionMgr.OptionType.Shadow.ToString(), -1));

		TestGame.Run("click EveryplayRecButton", "wait 0.2");
		Assert.Contains("ToastText: \"Replay recording on\"", TestGame.Screen());
		Assert.True(PlayerPrefsMgr.GetBool(OptionMgr.OptionType.EveryplayRec.ToString(), false));
	}

	[Fact]
	public void LanguageChoiceIsSavedAndRefreshesLocalizedTexts()
	{
		TestGame.EnterLobby();
		// The language button is reached from the data-link popup.
		TestGame.Run("click OkButton", "click Support", "wait 1", "click DataLinkButton", "click LanguageButton", "wait 1",
			"click KRButton", "wait 0.2");
		Assert.Equal(DataClass.CountryCode.KR, Persistent.CountryCode);
		Assert.Equal("KR", PlayerPrefsMgr.GetString(OptionMgr.OptionType.Language.ToString(), ""));
		// The popup's state text is now taken from the Korean texts.
		Assert.Contains("DataLinkDetailPopup/StateText: \"연결 안 됨\"", TestGame.Screen());
	}

	[Fact]
	public void DataLinkSavesToTheSignInStandInAndLoadRestoresAndQuits()
	{
		TestGame.EnterLobby();
		// The OK after Save confirms the save.
		TestGame.Run("click OkButton", "click Support", "wait 1", "click DataLinkButton", "wait 1",
			"click SaveButton", "wait 1", "click OkButton", "wait 2");
		Assert.Contains("DataLinkDetailPopup/StateText: \"Linked\"", TestGame.Screen());
		Assert.True(GameMgr.AccountMgr.IsDataSaved());

		GameMgr.AccountMgr.AddGold(70);
		GameMgr.AccountMgr.UpdateMapData(new DataClass.UserMapData { MapId = 101 });
		// Gold and a map clear added after the save are dropped by the load: gold back to 0, map
		// 101 not cleared.
		TestGame.Run("click OkButton", "wait 1", "click LoadButton", "wait 1", "click OkButton", "wait 2");
		Assert.Equal(0, GameMgr.AccountMgr.GetGold());
		Assert.False(GameMgr.AccountMgr.IsClear(101));
		// The OK after the load quits the application, as its printed output shows.
		Assert.Contains("[Application] Quit", TestGame.Run("click OkButton", "wait 1"));
	}

	[Fact]
	public void FailedSignInShowsTheFailurePopupOnce()
	{
		TestGame.EnterLobby();
		PlayGamesPlatform.Instance.SignOut();
		// The flag is static and shared by later tests, so the finally block turns it off again.
		PlayGamesPlatform.SignInFails = true;
		try
		{
			TestGame.Run("click OkButton", "click Support", "wait 1", "click DataLinkButton", "wait 1",
				"click SaveButton", "wait 1", "click OkButton", "wait 2");
			Assert.Contains("Saving failed.", TestGame.Screen());
			TestGame.Run("click OkButton", "wait 2");
			// One OK closes the failure popup and no second one follows.
			Assert.DoesNotContain("Saving failed.", TestGame.Screen());
			Assert.False(GameMgr.AccountMgr.IsDataSaved());
		}
		finally
		{
			PlayGamesPlatform.SignInFails = false;
		}
	}

	[Fact]
	public void DataLinkCodeShowsTheServerCodeWithOneCountdown()
	{
		var popup = TestGame.EnterLobby().DataLinkCodeDetailPopup;
		// The answer comes within the run, whose output holds the in-process server's log of the code it sent
		string log = TestGame.Run("click OkButton", "click Support", "wait 1", "click DataLinkCodeButton",
			"click GenerateButton", "wait 0.5");
		Assert.Equal(DataLinkCodeDetailPopup.State.Generated, popup.DataLinkCodeState);
		// The run's output holds the server's log, which must name the same code the popup shows.
		Assert.Contains($"data link code {popup.DataLinkCodeText.text} for uuid", log);
		// The countdown reads as minutes and seconds, starting at 04 or 05 minutes.
		Assert.Matches(new Regex("The code is valid for 0[45]:[0-5][0-9]"), TestGame.Screen());

		// Reopened half a second later, only the new countdown ticks: the text left alone stays for 0.75 s
		TestGame.Run("wait 0.5", "click CloseButton", "click DataLinkCodeButton");
		popup.DataLinkCodeInfoText.text = "untouched";
		TestGame.Run("wait 0.75");
		Assert.Equal("untouched", popup.DataLinkCodeInfoText.text);
	}
}
