/*
 * The tests drive the lobby's skin menu and shop with console clicks and check the screen dump and
 * the account. Each enters a new lobby and first clicks OK to close the day's notice. Lines picks
 * out the screen lines for one kind of element. Purchases cover a jewel item sold once, a
 * repeatable item, too little gold and an unpaid cash item.
 */
using System.Linq;
using RB;
using UnityEngine;
using Xunit;

// Issue 14: the skin menu and the shop of the lobby.
public class ShopTests
{
	/// <summary>
	/// Keeps only the lines that contain the part, joined by newlines with none at the end.
	/// </summary>
	static string Lines(string screen, string part) => string.Join("\n", screen.Split('\n').Where(l => l.Contains(part)));

	[Fact]
	public void SkinMenuShowsOwnedSkinsAndOkMakesOneCurrent()
	{
		TestGame.EnterLobby();
		TestGame.Run("click OkButton", "click ChangeSkin", "wait 1");
		// An owned skin's icon is drawn white and an unowned one black; a new player owns only
		// Rabbit.
		string icons = Lines(TestGame.Screen(), "SkinButton(Clone)/IconImage");
		// The appended newline lets "Rabbit\n" match the plain Rabbit line but not Rabbit_Fire.
		Assert.Contains("#FFFFFFFF Rabbit\n", icons + "\n");
		Assert.Contains("#000000FF Rabbit_Fire", icons);

		// An unowned skin: "???" and OK disabled
		TestGame.Run("click SkinButton(Clone)/Button#3", "wait 1");
		string detail = TestGame.Screen();
		Assert.Contains("SkinDetailPopup/SkinName: \"???\"", detail);
		Assert.Contains("SkinDetailPopup/OkButton (not interactable)", detail);
		TestGame.Run("click CancelButton", "wait 1");

		// Owned only (Filter), then OK on the second owned skin
		GameMgr.AccountMgr.AddSkinData(40003);
		// With the filter on, only owned skins are listed: Rabbit and the 40003 just added.
		TestGame.Run("click FilterButton", "wait 1");
		Assert.Equal(2, Lines(TestGame.Screen(), "SkinButton(Clone)/IconImage").Split('\n').Length);
		TestGame.Run("click SkinButton(Clone)/Button#2", "wait 1", "click OkButton", "wait 1");
		// The choice shows in the account, in the top dock's thumbnail and in prefs.
		Assert.Equal(40003, GameMgr.AccountMgr.GetCurrentSkinId());
		Assert.Contains("TopDock/ThumbImage: #FFFFFFFF Rabbit_Fire", TestGame.Screen());
		Assert.Equal(40003, PlayerPrefsMgr.GetInt(AccountMgr.AccountPrefsType.CurrentSkinId.ToString(), 0));
	}

	[Fact]
	public void BuyingWithJewelsRewardsAndOnceItemLeavesTheShop()
	{
		LobbyScene lobby = TestGame.EnterLobby();
		// 40 jewels pay the 30 of the ninja rabbit and leave 10.
		GameMgr.AccountMgr.AddJewel(40);
		TestGame.Run("click OkButton", "click Shop", "wait 1");
		Assert.Contains("ItemName: \"Ninja rabbit\"", TestGame.Screen());

		// Item 5: the ninja rabbit, 30 jewels, sold once. Not linked: the data-link notice comes first.
		TestGame.Run("click ShopItemButton(Clone)/Button#5", "wait 1");
		// An unlinked account sees the data-link notice, then the purchase confirmation.
		Assert.Contains("Please link your data", TestGame.Screen());
		TestGame.Run("click OkButton", "wait 1");
		Assert.Contains("Buy [Ninja rabbit x1] for [Jewel x30]", TestGame.Screen());
		TestGame.Run("click OkButton", "wait 1");

		string screen = TestGame.Screen();
		Assert.Contains("RewardPopup/RewardName: \"Ninja rabbit x 1\"", screen);
		Assert.Contains("TopDock/JewelText: \"10\"", screen);
		Assert.True(GameMgr.AccountMgr.HasSkin(40004));
		TestGame.Run("click OkButton", "wait 2");
		// Once the reward popup closes, the sold-once item is gone from the list.
		Assert.DoesNotContain("Ninja rabbit", TestGame.Screen());

		// A repeatable item (gold for 5 jewels) leaves the shop as it is; its scroll position is still saved.
		TestGame.Run("click ShopItemButton(Clone)/Button#5", "wait 1", "click OkButton", "wait 1", "click OkButton", "wait 1",
			"click OkButton", "wait 1");
		Assert.Equal(500, GameMgr.AccountMgr.GetGold());
		var scrollbar = lobby.ShopScrollableList.GetComponent<UnityEngine.UI.ScrollRect>().verticalScrollbar;
		scrollbar.value = 0.5f;
		// The scroll position is kept in a static field, so it outlives this lobby.
		Assert.Equal(0.5f, ScrollableList.LastScrollBarValue);
		scrollbar.value = 1f;
	}

	[Fact]
	public void TooLittleGoldToastsAndTakesNothing()
	{
		TestGame.EnterLobby();
		// A new player has no gold; the two OKs pass the data-link notice and the confirmation.
		TestGame.Run("click OkButton", "click Shop", "wait 1", "click ShopItemButton(Clone)/Button#1", "wait 1",
			"click OkButton", "wait 1", "click OkButton", "wait 0.2");
		Assert.Contains("ToastText: \"Not enough gold.\"", TestGame.Screen());
		Assert.Equal(0, GameMgr.AccountMgr.GetGold());
		// No reward popup is left open.
		Assert.Null(Object.FindObjectsOfType<RewardPopup>().FirstOrDefault(p => !p.PopupEventHandler.IsPopDown));
	}

	[Fact]
	public void UnpaidCashPurchaseGrantsNothingAndStopsTheSpinner()
	{
		TestGame.EnterLobby();
		// Item 3 is paid in cash; the last OK starts the purchase.
		TestGame.Run("click OkButton", "click Shop", "wait 1", "click ShopItemButton(Clone)/Button#3", "wait 1",
			"click OkButton", "wait 1", "click OkButton");
		// The spinner runs while the purchase is on, and stops at its answer
		Assert.True(TestGame.WaitFor(() => Persistent.LoadingMgr.NetworkLoadingPanel.activeSelf, 2));
		// After the unpaid answer: no jewels, spinner off, no reward shown.
		TestGame.Run("wait 2");
		Assert.Equal(0, GameMgr.AccountMgr.GetJewel());
		Assert.False(Persistent.LoadingMgr.NetworkLoadingPanel.activeSelf);
		Assert.DoesNotContain("RewardName", TestGame.Screen());
	}
}
