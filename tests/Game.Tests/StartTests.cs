/*
 * One test boots into its own data directory, waits for the title scene and its version text, then
 * quits and checks that PlayerPrefs.json was written there.
 */
using System.IO;
using UnityEngine.SceneManagement;
using Xunit;

public class StartTests
{
	[Fact]
	public void PlayerBootsThroughLoadingToTitleAndQuitSavesPrefs()
	{
		string data = TestGame.NewDataDir();
		TestGame.Boot(data);
		Assert.True(TestGame.WaitFor(() => SceneManager.GetActiveScene().name == "TitleScene"));
		Assert.True(TestGame.WaitFor(() => TestGame.Screen().Contains("VersionText: \"v1.0.0")));
		Assert.Contains("scene: TitleScene", TestGame.Screen());

		TestGame.Run("quit");
		Assert.True(File.Exists(Path.Combine(data, "PlayerPrefs.json")));
	}
}
