using System;
using System.Linq;
using Common;
using DataClass;
using RB;
using UnityEngine.SceneManagement;
using Xunit;
using static TestGame;

// Issue 15: a level played from the start to the clear, a death, a retry and the rewards.
public class PlayTests
{
	// Level_01: two carrots on the platform and the wall, the gold, the far carrot, then the nest.
	const string Level01Clear = "RRFFFRRLFFRRFRLBBBBR";

	[Fact]
	public void PlayerEatsCarrotsEntersNestAndClearIsSaved()
	{
		RabbitScene scene = TestGame.StartLevel(101);
		Assert.Equal("3", scene.CarrotCountText.text);
		// the clock keeps each frame's fraction of a millisecond: 3 s of frames add 3000 ms
		long before = RunningMs(scene);
		TestGame.Run("wait 3");
		Assert.InRange(RunningMs(scene) - before, 2999, 3001);

		Move("RRFFFRR");
		Assert.Equal("1", scene.CarrotCountText.text);
		Assert.Equal("7", scene.StepsCountText.text);
		Move(Level01Clear.Substring(7));
		Assert.Equal(GameMgr.GameState.Clear, GameMgr.GetGameState());

		// First clear: the clear reward, the map's reward and the mission reward, one popup at a time.
		foreach (string reward in new[] { "Clear reward", "First clear reward!", "Mission accomplished!" })
		{
			Assert.True(TestGame.WaitFor(() => TestGame.Screen().Contains("RewardDescription/Text: \"" + reward), 5), reward);
			TestGame.Run("click OkButton");
		}
		Assert.True(TestGame.WaitFor(() => TestGame.Screen().Contains("NextButtonPopup/NextButton"), 5));
		string screen = TestGame.Screen();
		Assert.Contains("ClearPanel/ClearStpes: \"20\"", screen);
		Assert.Contains("ClearPanel/BestStemp: StempPlay", screen);
		Assert.Contains("ClearPanel/StarStemp: StempPlay", screen);

		LoginResponse saved = Saved();
		UserMapData record = saved.UserMapDatas.Single(m => m.MapId == 101);
		Assert.Equal(20, record.ClearSteps);
		Assert.True(record.IsMissionClear);
		Assert.Equal(scene.ClearPanel.ClearTime.text, BRIVETIXUtil.GetTimeString(TimeSpan.FromMilliseconds(record.BestRecordMs)));
		// the gold picked up plus at least the clear reward (5..) and the map's reward (10)
		Assert.True(saved.Gold >= int.Parse(scene.ClearPanel.ClearGold.text) + 15);
	}

	[Fact]
	public void NestWaitsForCarrotsAndLavaKillsWithoutSavingThenRetry()
	{
		RabbitScene scene = TestGame.StartLevel(105, () => GameMgr.AccountMgr.UpdateMapUnlockData(105));
		string saved = SavedJson();

		Move("FFFFF");		// onto the nest with three carrots left
		Assert.Equal(GameMgr.GameState.Play, GameMgr.GetGameState());
		Move("FRRRBRRR");	// into the lava
		Assert.True(TestGame.WaitFor(() => scene.DeadPanel.activeSelf, 5));
		Assert.NotEqual(GameMgr.GameState.Clear, GameMgr.GetGameState());
		Assert.Equal(saved, SavedJson());

		TestGame.Run("click RetryButton");
		Assert.True(TestGame.WaitFor(() => Mediator.RabbitScene != scene && GameMgr.IsPlay(), 10));
		Assert.Equal("3", Mediator.RabbitScene.CarrotCountText.text);
		Assert.Equal(0, Mediator.Player.PlayerObject.GetIndex());
	}

	[Fact]
	public void LaterClearsRewardTheMissionOnceTheAdBoxRewardsAndTheBestRecordStays()
	{
		// cleared before, slowly, without the mission
		TestGame.StartLevel(101, () => GameMgr.AccountMgr.UpdateMapData(new UserMapData { MapId = 101, BestRecordMs = 30000, ClearSteps = 30 }));
		Move(Level01Clear);
		Assert.Equal(new[] { "Mission accomplished!" }, RewardsUntilNext());
		UserMapData best = Saved().UserMapDatas.Single(m => m.MapId == 101);
		Assert.True(best.IsMissionClear && best.BestRecordMs < 20000);

		// the ad box plays a video, then its reward is granted and saved
		string saved = SavedJson();
		Assert.Contains("ClearPanel/AdButton", TestGame.Screen());
		TestGame.Run("click AdButton");
		Assert.True(TestGame.WaitFor(() => TestGame.Screen().Contains("RewardDescription/Text: \"Thanks for watching!\""), 5));
		TestGame.Run("click OkButton");
		Assert.True(TestGame.WaitFor(() => GameMgr.RewardMgr.IsRewardDone, 3));
		Assert.NotEqual(saved, SavedJson());

		// a slower clear after a retry: no reward, the best record stays
		TestGame.Run("click RetryButton");
		Assert.True(TestGame.WaitFor(() => Mediator.RabbitScene.StepsCountText.text == "0" && GameMgr.IsPlay(), 10));
		TestGame.Run("wait 2");
		Move(Level01Clear);
		Assert.Empty(RewardsUntilNext());
		Assert.Equal(best.BestRecordMs, Saved().UserMapDatas.Single(m => m.MapId == 101).BestRecordMs);

		// home after a clear gives nothing up
		Assert.DoesNotContain("GiveUp", TestGame.Run("click HomeButton"));
	}

	[Fact]
	public void PausingTwiceInOneFramePausesOnce()
	{
		TestGame.StartLevel(103, () => GameMgr.AccountMgr.UpdateMapUnlockData(103));
		Move("FRRBRRRF");	// Level_03's switch fires the remote bombs: the blown tiles fly
		Assert.True(TestGame.WaitFor(() => TileMgr.IsValidTile(40) == -1, 3));
		var bodies = RabbitObjectMgr.DeadObjects.Values.Where(o => o.IsActive() && o.Rigidbody).Select(o => o.Rigidbody).ToArray();
		bool[] kinematic = bodies.Select(b => b.isKinematic).ToArray();
		Assert.NotEmpty(bodies);

		// The pause button and the app's pause before the physics step: the bodies frozen once, and freed by one resume
		TestGame.Run("click PauseButton", "send RabbitScene OnApplicationPause", "wait 0.1");
		Assert.Equal(kinematic.Select(k => !k), bodies.Select(b => b.isKinematic));
		TestGame.Run("click ResumeButton", "wait 0.1");
		Assert.Equal(kinematic, bodies.Select(b => b.isKinematic));
		Assert.True(GameMgr.IsPlay());
	}

	// The reward popups shown (each closed with OK) until the Next button appears.
	static string[] RewardsUntilNext()
	{
		var rewards = new System.Collections.Generic.List<string>();
		Assert.True(TestGame.WaitFor(() =>
		{
			string screen = TestGame.Screen();
			int at = screen.IndexOf("RewardDescription/Text: \"");
			if (at >= 0)
			{
				rewards.Add(screen.Substring(at + 25).Split('"')[0]);
				TestGame.Run("click OkButton", "wait 0.1");
			}
			return screen.Contains("NextButtonPopup/NextButton");
		}, 10));
		return rewards.ToArray();
	}

	// The account as saved in PlayerPrefs.
	static long RunningMs(RabbitScene scene) =>
		CryptMgr.Decode((long)typeof(RabbitScene).GetField("RunningTime", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(scene));

	static LoginResponse Saved() => ClassSerializer.JsonTo<LoginResponse>(SavedJson());

	static string SavedJson() => PlayerPrefsMgr.GetString(AccountMgr.AccountPrefsType.LocalData + "_Bunny", null);
}
