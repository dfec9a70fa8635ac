/*
 * Logs in, opens the credits scene through the lobby's own scene call, and follows the cycle by
 * polling the logo's material alpha and which pages are active, each with a time limit. It then
 * checks that clicking the link button outputs the company URL and that the next-scene button
 * returns to the lobby.
 */
using RB;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class CreditsTests
{
	[Fact]
	public void CreditsCycleThroughLogoAndPagesAgainAndBackGoesToLobby()
	{
		TestGame.LogIn("Bunny");
		GachaTests.MoveTo("CreditsScene");
		var credits = Object.FindObjectOfType<CreditsScene>();
		// The developer logo fades in and out, then each page shows in turn, then the cycle starts over
		Assert.True(TestGame.WaitFor(() => credits.LogoDevelopers.material.color.a > 0.9f, 5f));
		Assert.True(TestGame.WaitFor(() => credits.Pages[0].activeSelf && credits.LogoDevelopers.material.color.a < 0.1f, 10f));
		Assert.True(TestGame.WaitFor(() => credits.Pages[credits.Pages.Length - 1].activeSelf && !credits.Pages[0].activeSelf, 30f));
		Assert.True(TestGame.WaitFor(() => credits.LogoDevelopers.material.color.a > 0f, 10f));
		Assert.Contains(Persistent.BuildConfigData.CompanyURL, TestGame.Run("click LinkButton"));
		TestGame.Run("click NextSceneButton");
		Assert.True(TestGame.WaitFor(() => SceneManager.GetActiveScene().name == "LobbyScene"));
	}
}
