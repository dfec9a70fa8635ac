using System.Linq;
using Common;
using RB;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class GachaTests
{
	// The lobby's own call to open a scene
	internal static void MoveTo(string scene)
	{
		Persistent.SceneMgr.MoveScene(scene, SceneChangeType.Normal);
		Assert.True(TestGame.WaitFor(() => SceneManager.GetActiveScene().name == scene));
	}

	[Fact]
	public void TappingABoxDrawsASkinOrGoldSavesAndRetryClears()
	{
		TestGame.LogIn("Bunny");
		GameMgr.AccountMgr.AddGachaData(50001, 6);
		Random.InitState(1);
		MoveTo("GachaScene");
		Assert.True(TestGame.WaitFor(() => TestGame.Screen().Contains("GachaBoxPanel(Clone)/Amount: \"6\""), 5f));
		Assert.True(TestGame.WaitFor(() => Object.FindObjectsOfType<GachaBox>().Length == 6, 3f));
		TestGame.Run("wait 2");

		int gold = GameMgr.AccountMgr.GetGold(), skins = SkinCount();
		string tapOut = TapABox();
		Assert.True(TestGame.Screen().Contains("GachaBoxPanel(Clone)/Amount: \"5\""), tapOut);
		// A new skin, or a duplicate turned into 10..29 gold; saved either way
		bool newSkin = SkinCount() == skins + 1;
		Assert.True(newSkin ? GameMgr.AccountMgr.GetGold() == gold : GameMgr.AccountMgr.GetGold() - gold is >= 10 and < 30);
		LoginResponse saved = ClassSerializer.JsonTo<LoginResponse>(PlayerPrefsMgr.GetString("LocalData_" + GameMgr.AccountMgr.GetUuid(), null));
		Assert.Equal(5, saved.UserGachaBoxDatas.Single().Amount);
		Assert.Equal(SkinCount(), saved.UserSkinDatas.Length);
		Assert.Equal(GameMgr.AccountMgr.GetGold(), saved.Gold);

		// The animation's events finish the reveal; then a background tap clears the box
		Assert.True(TestGame.WaitFor(() => !TestGame.Screen().Contains("RetryButton (not"), 5f));
		TestGame.Run("click BackgroundButton", "wait 0.1");
		Assert.Equal(5, Object.FindObjectsOfType<GachaBox>().Length);
		Assert.Contains("RetryButton (not interactable)", TestGame.Screen());

		// With every skin held the draw is gold; Retry while its coins still spawn takes them away with the box
		foreach (int skinId in GameMgr.DataMgr.ProbabilityDataMgr.GetData(50001).Datas.Where((_, i) => i % 2 == 0))
			GameMgr.AccountMgr.AddSkinData(skinId);
		TapABox();
		Assert.True(TestGame.WaitFor(() => !TestGame.Screen().Contains("RetryButton (not"), 5f));
		Assert.DoesNotContain("Exception", TestGame.Run("click RetryButton", "wait 1"));
		Assert.Equal(4, Object.FindObjectsOfType<GachaBox>().Length);

		TestGame.Run("click BackButton");
		Assert.True(TestGame.WaitFor(() => SceneManager.GetActiveScene().name == "LobbyScene"));
	}

	// A tap at a box in view, through the scene's camera and Raycaster
	static string TapABox()
	{
		Camera camera = Object.FindObjectOfType<GachaScene>().Raycaster.Camera;
		Vector3 point = Object.FindObjectsOfType<GachaBox>().Select(b => camera.WorldToScreenPoint(b.transform.position))
			.First(p => p.z > 0 && p.x > 0 && p.x < UnityEngine.Screen.width && p.y > 0 && p.y < UnityEngine.Screen.height);
		return TestGame.Run(System.FormattableString.Invariant($"tap {point.x} {point.y}"));
	}

	static int SkinCount() => GameMgr.AccountMgr.GetUserSkinDatas().Count;

	[Fact]
	public void DrawLotDrawsByWeightAndNeverAZeroWeight()
	{
		Random.InitState(7);
		int[] datas = { 101, 3, 102, 0, 103, 7 };
		var counts = Enumerable.Range(0, 2000).Select(_ => RewardMgr.DrawLot(datas)).GroupBy(x => x).ToDictionary(g => g.Key, g => g.Count());
		Assert.Equal(new[] { 101, 103 }, counts.Keys.OrderBy(k => k));
		Assert.InRange(counts[101], 500, 700);
		Assert.Equal(-1, RewardMgr.DrawLot(new[] { 101, 0 }));
	}
}
