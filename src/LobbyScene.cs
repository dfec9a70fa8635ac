/*
 * Builds and runs a lobby with four slide-in menu panels: a map list for play, a skin list, a gem
 * shop and a support page. Loading wraps InitUI in the loading screen; InitUI fills each panel's
 * scrollable list while that panel's root is briefly enabled, then restores the menu stored in
 * Mediator and loads the scene's sounds. Menu changes go through ToggleMenu, which uses
 * _toggleCoroutine and IsSliding so only one switch runs at a time; Toggle closes any open detail
 * popup, then tweens the new root in from the right and the old one out to the left. Static hooks
 * set in Init send purchases and level unlocks back here, where OnBuy rebuilds the affected lists.
 * Each list creates buttons only up to its pool's ReservedAmount, and the full data list backs the
 * index-changed callbacks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DataClass;
using DG.Tweening;
using MiniJSON;
using Common;
using RB;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class LobbyScene : BaseScene
{
	/// <summary>
	/// Values are cast to int and used as indices into the MainMenuComponents arrays, so the array
	/// slots must follow this order.
	/// </summary>
	public enum MainMenu
	{
		Play,
		ChangeSkin,
		Gacha,
		Shop,
		Rank,
		Support,

		None
	}

	[Serializable]
	public struct MainMenuButtons
	{
		/// <summary>
		/// Indexed by MainMenu; Toggle skips null slots.
		/// </summary>
		public GameObject[] Roots;
		public PopupEventHandler[] AnimationHandlers;
		public Button[] Buttons;
	}

	[Header("UI Main")]
	public MainMenuButtons MainMenuComponents;

	public TopDock TopDock;

	[Header("UI Menu Toggle")]
	public Ease SlideIn = Ease.InQuart;
	public Ease SlideOut = Ease.OutQuart;
	public float SlidingTime = 0.3f;

	/// <summary>
	/// Screen.width is read when the component is created, so later resolution changes do not move
	/// the start point.
	/// </summary>
	private Vector2 _slideInStart = new Vector2(Screen.width, 0f);
	private Vector2 _slideOutEnd = new Vector2(-Screen.width, 0f);

	/// <summary>
	/// True while a slide tween runs and cleared in the tween's OnComplete; it blocks both menu
	/// toggles and TopDock clicks.
	/// </summary>
	public bool IsSliding;

	/// <summary>
	/// Non-null for the whole run of Toggle, so any ToggleMenu call made during that time is
	/// dropped.
	/// </summary>
	private Coroutine _toggleCoroutine;

	[Header("UI Play")]
	public ScrollableList MapScrollableList;
	public MapDetailPopup MapDetailPopup;

	/// <summary>
	/// Visible maps in ShowOrder order; OnPlayListIndexChanged reads it by list index.
	/// </summary>
	private readonly List<MapData> _mapDatas = new List<MapData>();
	public Coroutine _playSlide;

	[Header("UI Skin")]
	public ScrollableList SkinScrollableList;
	public SkinDetailPopup SkinDetailPopup;
	public SkinButton CurrentSkinButton;

	private readonly List<SkinData> _skinDatas = new List<SkinData>();
	/// <summary>
	/// When true, the skin list shows only skins the account owns; otherwise it shows every skin.
	/// </summary>
	private bool _filtered;

	[Header("UI Shop")]
	public ScrollableList ShopScrollableList;

	private readonly List<ShopData> _shopDatas = new List<ShopData>();

	[Header("UI Support")]
	public OptionDetailPopup OptionDetailPopup;
	public DataLinkDetailPopup DataLinkDetailPopup;
	public DataLinkCodeDetailPopup DataLinkCodeDetailPopup;
	public LanguagePopup LanguagePopup;
	public Button AdvertiseButton;
	public Text VersionText;

	protected override void PreAwake()
	{
		Persistent.PaymentMgr.RequestStockList();

		AnalyticsMgr.LogScreen("LobbyScene");
	}

	protected override void PostAwake()
	{
		Init();
	}

	public override string GetSceneType()
	{
		return SceneType.LobbyScene.ToString();
	}

	/// <summary>
	/// The loading screen stays up through all list building and sound loading in InitUI.
	/// </summary>
	public override IEnumerator Loading()
	{
		Persistent.LoadingMgr.StartLoading();

		yield return StartCoroutine(InitUI());

		Persistent.LoadingMgr.EndLoading();
	}

	/// <summary>
	/// These static hooks now point at this scene instance, so rewards and unlocks refresh this
	/// lobby's TopDock and lists.
	/// </summary>
	private void Init()
	{
		RewardMgr.OnRewarded = OnBuy;
		LevelButton.OnUnlock = () =>
		{
			TopDock.UpdateUI();
		};

		ShowNotice();
	}

	/// <summary>
	/// Shows the server notice at most once per calendar day. For example, a stored tick from
	/// yesterday at 23:00 gives a date unlike today, so the notice shows and the current time is
	/// stored. A stored 0 means it has never been shown.
	/// </summary>
	public void ShowNotice()
	{
		if (Persistent.ServerPolicy.IsShowNotice)
		{
			long tick = PlayerPrefsMgr.GetLong(AccountMgr.AccountPrefsType.Noticed.ToString(), 0L);
			var date = new DateTime(tick);

			if (tick == 0L || date.Date != DateTime.Today)
			{
				// The timestamp is written before the JSON is parsed, so a notice that fails to
				// parse still counts as shown for the day.
				PlayerPrefsMgr.SetLong(AccountMgr.AccountPrefsType.Noticed.ToString(), DateTime.Now.Ticks);

				// Notice must be a JSON array; only its first element is turned into TextData and
				// shown.
				var list = Json.Deserialize(Persistent.ServerPolicy.Notice) as IList;

				if (list != null)
				{
					TextData noticeData;
					ClassSerializer.DictionaryTo(list[0] as IDictionary, out noticeData);
					Persistent.Instance.StartCoroutine(GeneralPopup.Popup(new GeneralPopupConstructor
					{
						Type = GeneralPopup.GeneralPopupType.Info,
						Title = TextLoader.GetText("UI_Notice"),
						Content = TextLoader.GetStringByCountryCode(noticeData, "TEXT_LOAD_ERROR"),
						Align = TextAnchor.MiddleCenter
					}));
				}
			}
		}
	}

	/// <summary>
	/// EndTransition runs first, and the scene change happens in its callback.
	/// </summary>
	public override void NextScene()
	{
		EndTransition(() =>
		{
			Persistent.SceneMgr.MoveScene(SceneType.RabbitScene.ToString(), SceneChangeType.Normal);
		});
	}

	/// <summary>
	/// The map detail popup is created first, because SetLastMenu and Popdown use it. All lists are
	/// built before SetLastMenu so that it can restore scroll positions.
	/// </summary>
	public IEnumerator InitUI()
	{
		InitMapDetailPopup();
		InitAnimationHandler();

		yield return InitPlayUI();
		yield return InitChangeSkinUI();
		yield return InitShopUI();

		InitSupportUI();

		SetLastMenu();

		SceneData sceneData = GameMgr.DataMgr.SceneDataMgr.GetData(GetSceneType());

		// Every sound key is loaded in order, and the first key is then played as background
		// music.
		if (sceneData.SoundKeys != null)
		{
			for (int i = 0; i < sceneData.SoundKeys.Length; i++)
			{
				yield return StartCoroutine(Persistent.SoundMgr.Load(sceneData.SoundKeys[i]));
			}

			if (0 < sceneData.SoundKeys.Length)
			{
				Persistent.SoundMgr.PlayBgm(sceneData.SoundKeys[0]);
			}
		}

		// When the skin menu is already open, the detail popup opens only if it is fully down.
		// Otherwise the lobby switches to the skin menu, saves it, and opens the popup after the
		// toggle ends.
		TopDock.OnClick = () =>
		{
			if (IsSliding)
			{
				return;
			}

			if (Mediator.LastMenu == MainMenu.ChangeSkin)
			{
				if (SkinDetailPopup.PopupEventHandler.IsPopDown)
				{
					SkinDetailPopup.Init(CurrentSkinButton);
				}
			}
			else
			{
				ToggleMenu(MainMenu.ChangeSkin, true, () =>
				{
					// The 0.3 equals the default SlidingTime but is not linked to it, so changing
					// SlidingTime in the inspector leaves this value unchanged.
					StartCoroutine(CoroutineMgr.While(0.3f, null, () =>
					{
						SkinDetailPopup.Init(CurrentSkinButton);
					}));
				});
			}
		};

		TopDock.UpdateUI();
	}

	/// <summary>
	/// Each handler turns off its root once its popdown animation ends. No handler is set here for
	/// Gacha or Rank.
	/// </summary>
	private void InitAnimationHandler()
	{
		MainMenuComponents.AnimationHandlers[(int)MainMenu.Play].OnPopdownFinishListener = () =>
		{
			MainMenuComponents.Roots[(int)MainMenu.Play].SetActive(false);
		};
		MainMenuComponents.AnimationHandlers[(int)MainMenu.ChangeSkin].OnPopdownFinishListener = () =>
		{
			MainMenuComponents.Roots[(int)MainMenu.ChangeSkin].SetActive(false);
		};
		MainMenuComponents.AnimationHandlers[(int)MainMenu.Shop].OnPopdownFinishListener = () =>
		{
			MainMenuComponents.Roots[(int)MainMenu.Shop].SetActive(false);
		};
		MainMenuComponents.AnimationHandlers[(int)MainMenu.Support].OnPopdownFinishListener = () =>
		{
			MainMenuComponents.Roots[(int)MainMenu.Support].SetActive(false);
		};
	}

	private void InitMapDetailPopup()
	{
		var main = MainMenuComponents.Roots[(int)MainMenu.Play];
		// The popup prefab is made a child of the Play root, and its shade is stretched over the
		// whole scene canvas.
		var simpleMapDetailPopup = ResourceMgr.LoadPrefab("Prefab/UI/SimpleMapDetailPopup", main.transform, false);

		MapDetailPopup = simpleMapDetailPopup.GetComponent<MapDetailPopup>();
		MapDetailPopup.Scene = this;
		MapDetailPopup.FitShadeBackground.Target = MainSceneUICanvas.GetComponent<RectTransform>();
	}

	/// <summary>
	/// Called with save false because Mediator.LastMenu already holds the target. Toggle therefore
	/// sees it as both the root and the last menu, so it sets the root to x 0 with no slide.
	/// </summary>
	private void SetLastMenu()
	{
		ToggleMenu(Mediator.LastMenu, false, () =>
		{
			switch (Mediator.LastMenu)
			{
				case MainMenu.Play:
					// An ID of 0 means no map was opened before, so no detail popup is reopened.
					if (Mediator.LastMapData.ID != 0)
						MapDetailPopup.Init(Mediator.LastMapData, false);
					MapScrollableList.SetLastScrollPosition();
					break;

				case MainMenu.Shop:
					ShopScrollableList.SetLastScrollPosition();
					break;
			}
		});
	}

	/// <summary>
	/// An exact 0 (or -0) is stored as 0.000001f; every other value is stored as given.
	/// LastScrollBarValue is static, so the Play and Shop lists share one stored value.
	/// </summary>
	public void SaveLastScrollBarValue(float value)
	{
		if (value.CompareTo(0f) == 0)
			value = 0.000001f;

		ScrollableList.LastScrollBarValue = value;
	}

	private void EnableRoot(MainMenu menuType, bool enable)
	{
		MainMenuComponents.Roots[(int)menuType].SetActive(enable);
	}

	/// <summary>
	/// A call made while a toggle is running or a slide is active is dropped, and its onFinish is
	/// dropped with it.
	/// </summary>
	private void ToggleMenu(MainMenu menuType, bool save = false, Action onFinish = null)
	{
		if (_toggleCoroutine == null && CanToggleMenu(menuType))
			_toggleCoroutine = StartCoroutine(Toggle(menuType, save, onFinish));
	}

	private IEnumerator Toggle(MainMenu menuType, bool save = false, Action onFinish = null)
	{
		if (!CanToggleMenu(menuType))
			yield break;

		yield return Popdown();

		// For a new target, its root starts at Screen.width and eases to x 0, while the previous
		// menu eases from 0 to -Screen.width and is then turned off. All other roots are turned
		// off at once.
		for (int i = 0; i < MainMenuComponents.Roots.Length; i++)
		{
			if (MainMenuComponents.Roots[i] == null)
				continue;

			bool isRootMenu = (i == (int)menuType);
			bool isLastMenu = (i == (int)Mediator.LastMenu);

			var rect = MainMenuComponents.Roots[i].GetComponent<RectTransform>();

			if (isRootMenu)
			{
				MainMenuComponents.Roots[i].SetActive(true);

				if (isLastMenu)
				{
					rect.anchoredPosition = Vector2.zero;
				}
				else
				{
					rect.anchoredPosition = _slideInStart;
					rect.DOAnchorPosX(0, SlidingTime).SetEase(SlideIn).OnComplete(() => { IsSliding = false; });
					// Both tweens share SlidingTime, and the first OnComplete to run clears
					// IsSliding.
					IsSliding = true;
				}
			}
			else if (isLastMenu)
			{
				var root = MainMenuComponents.Roots[i];

				rect.anchoredPosition = Vector2.zero;
				rect.DOAnchorPosX(_slideOutEnd.x, SlidingTime).SetEase(SlideOut).OnComplete(() =>
				{
					root.SetActive(false);
					IsSliding = false;
				});
				IsSliding = true;
			}
			else
			{
				MainMenuComponents.Roots[i].SetActive(false);
			}
		}

		// Only user-driven switches store the menu, so the scene comes back to it on its next
		// load.
		if (save)
			Mediator.LastMenu = menuType;

		yield return null;

		if (onFinish != null)
			onFinish();

		// This is cleared only after onFinish runs, so a ToggleMenu call made inside onFinish is
		// ignored.
		_toggleCoroutine = null;
	}

	/// <summary>
	/// Each of the four popups is cancelled only when it is idle and showing, and is then waited on
	/// until it is down, one after another.
	/// </summary>
	public IEnumerator Popdown()
	{
		if (MapDetailPopup.GetState() == BasePopup.PopupState.Idle && MapDetailPopup.PopupEventHandler.IsPopDown == false)
		{
			MapDetailPopup.OnCancel();
			while (!MapDetailPopup.PopupEventHandler.IsPopDown)
				yield return null;
		}

		if (SkinDetailPopup.GetState() == BasePopup.PopupState.Idle && SkinDetailPopup.PopupEventHandler.IsPopDown == false)
		{
			SkinDetailPopup.OnCancel();
			while (!SkinDetailPopup.PopupEventHandler.IsPopDown)
				yield return null;
		}

		if (OptionDetailPopup.GetState() == BasePopup.PopupState.Idle && OptionDetailPopup.PopupEventHandler.IsPopDown == false)
		{
			OptionDetailPopup.OnCancel();
			while (!OptionDetailPopup.PopupEventHandler.IsPopDown)
				yield return null;
		}

		if (DataLinkDetailPopup.GetState() == BasePopup.PopupState.Idle && DataLinkDetailPopup.PopupEventHandler.IsPopDown == false)
		{
			DataLinkDetailPopup.OnCancel();
			while (!DataLinkDetailPopup.PopupEventHandler.IsPopDown)
				yield return null;
		}

		yield return null;
	}

	/// <summary>
	/// Returns false only while IsSliding is true; every other path returns true.
	/// </summary>
	private bool CanToggleMenu(MainMenu menuType)
	{
		if (IsSliding)
			return false;

		if (menuType == MainMenu.None)
			return true;

		if (MainMenuComponents.Roots[(int)menuType] == null)
			return true;

		return true;
	}

	private IEnumerator InitPlayUI()
	{
		EnableRoot(MainMenu.Play, true);

		var sortedList = GameMgr.DataMgr.MapDataMgr.GetWholeDatas().ToList();
		// Sorts by ascending ShowOrder and decodes both entries on every comparison. List.Sort is
		// unstable, so maps with equal ShowOrder may come out in any order.
		sortedList.Sort((lhs, rhs) =>
		{
			int lhsOrder = ClassSerializer.Decode<MapData>(lhs.Value).ShowOrder;
			int rhsOrder = ClassSerializer.Decode<MapData>(rhs.Value).ShowOrder;

			if (lhsOrder == rhsOrder) return 0;

			return (lhsOrder < rhsOrder)
						 ? -1
						 : 1;
		});

		yield return MapScrollableList.Init(OnPlayListIndexChanged);

		for (int i = 0; i < sortedList.Count; i++)
		{
			var mapData = ClassSerializer.Decode<MapData>(sortedList[i].Value);

			if (mapData.IsShow == false)
				continue;

			_mapDatas.Add(mapData);

			// Only the first ReservedAmount maps get a button now. For example, with
			// ReservedAmount 10 and 25 visible maps, 10 are added, _mapDatas holds all 25, and the
			// panel is sized for 25.
			if (MapScrollableList.TemplatePool.ReservedAmount < _mapDatas.Count)
				continue;

			MapScrollableList.Add(mapData, (data, obj) =>
			{
				var levelButton = obj.GetComponent<LevelButton>();

				if (levelButton == null)
					return;

				// The chosen map is recorded in Mediator so that SetLastMenu can reopen its popup
				// later.
				levelButton.OnOpenClick = () =>
				{
					MapDetailPopup.Init(levelButton.MapData);
					Mediator.LastMapData = levelButton.MapData;
				};

				levelButton.SetData(data);
			});
		}

		MapScrollableList.CalcPanelSize(_mapDatas.Count);

		yield return null;
		// The scroll listener is attached one frame after the panel is sized.
		MapScrollableList.SetOnValueChanged(SaveLastScrollBarValue);

		EnableRoot(MainMenu.Play, false);
	}

	public void OnClickPlay()
	{
		AnalyticsMgr.LogScreen("Play Menu");
		ToggleMenu(MainMenu.Play, true);
	}

	private void OnPlayListIndexChanged(int index, GameObject obj)
	{
		var levelButton = obj.GetComponent<LevelButton>();

		if (levelButton == null)
			return;

		levelButton.SetData(_mapDatas[index]);
	}

	private IEnumerator InitChangeSkinUI(Action onFinish = null)
	{
		EnableRoot(MainMenu.ChangeSkin, true);

		yield return BuildSkinList();

		EnableRoot(MainMenu.ChangeSkin, false);

		if (onFinish != null)
			onFinish();
	}

	private IEnumerator BuildSkinList()
	{
		yield return StartCoroutine(_filtered ? BuildHasSkinList() : BuildAllSkinList());
	}

	public void OnClickChangeSkin()
	{
		AnalyticsMgr.LogScreen("Skin Menu");
		ToggleMenu(MainMenu.ChangeSkin, true);
	}

	/// <summary>
	/// Reselects the account's current skin whenever its data lands on a button, so the highlight
	/// follows the data as buttons are refilled by index.
	/// </summary>
	private void OnSkinListIndexChanged(int index, GameObject obj)
	{
		var skinButton = obj.GetComponent<SkinButton>();

		if (skinButton == null)
			return;

		skinButton.SetData(_skinDatas[index]);

		if (_skinDatas[index].ID == GameMgr.AccountMgr.GetCurrentSkinId())
		{
			SelectSkin(skinButton);
		}
	}

	/// <summary>
	/// Unselects the previous button, stores the skin ID only when it differs from the account's,
	/// then refreshes the TopDock skin.
	/// </summary>
	public void SelectSkin(SkinButton skinButton)
	{
		if (CurrentSkinButton)
		{
			CurrentSkinButton.Select(false);
		}

		CurrentSkinButton = skinButton;
		CurrentSkinButton.Select(true);

		if (CurrentSkinButton.SkinData.ID != GameMgr.AccountMgr.GetCurrentSkinId())
		{
			GameMgr.AccountMgr.SetCurrentSkinId(CurrentSkinButton.SkinData.ID);
		}

		TopDock.SetSkinData();
	}

	/// <summary>
	/// Rebuilds the list without turning the ChangeSkin root on or off, unlike InitChangeSkinUI.
	/// </summary>
	public void Filter()
	{
		_filtered = !_filtered;
		StartCoroutine(BuildSkinList());
	}

	private IEnumerator BuildAllSkinList()
	{
		_skinDatas.Clear();
		var datas = GameMgr.DataMgr.SkinDataMgr.GetWholeDatas();

		yield return StartCoroutine(SkinScrollableList.Init(OnSkinListIndexChanged));

		foreach (var data in datas)
		{
			var skinData = ClassSerializer.Decode<SkinData>(data.Value);
			AddSkinData(skinData);
		}

		SkinScrollableList.CalcPanelSize(_skinDatas.Count);
	}

	private IEnumerator BuildHasSkinList()
	{
		_skinDatas.Clear();
		var datas = GameMgr.AccountMgr.GetUserSkinDatas();

		yield return StartCoroutine(SkinScrollableList.Init(OnSkinListIndexChanged));

		foreach (var data in datas)
		{
			// Each stored value goes through CryptMgr.Decode, and the result is used as the
			// SkinDataMgr lookup key.
			var skinData = GameMgr.DataMgr.SkinDataMgr.GetData(CryptMgr.Decode(data.Value));
			AddSkinData(skinData);
		}

		SkinScrollableList.CalcPanelSize(_skinDatas.Count);
	}

	private void AddSkinData(SkinData data)
	{
		_skinDatas.Add(data);

		// Uses the same pool cap as the map list: skins beyond ReservedAmount are kept in
		// _skinDatas only.
		if (SkinScrollableList.TemplatePool.ReservedAmount < _skinDatas.Count)
			return;

		SkinScrollableList.Add(data, (skinData, obj) =>
		{
			var skinButton = obj.GetComponent<SkinButton>();

			if (skinButton == null)
				return;

			skinButton.SetData(skinData);
			// Clearing listeners first leaves one click handler from this code even if the
			// callback runs again for the same button.
			skinButton.Button.onClick.RemoveAllListeners();
			skinButton.Button.onClick.AddListener(() =>
			{
				SkinDetailPopup.Init(skinButton);
			});

			if (skinData.ID == GameMgr.AccountMgr.GetCurrentSkinId())
			{
				SelectSkin(skinButton);
			}
		});
	}

	public void OnClickGacha()
	{
		EndTransition(() =>
		{
			Persistent.SceneMgr.MoveScene(SceneType.GachaScene.ToString(), SceneChangeType.Normal);
		});
	}

	private IEnumerator InitShopUI(Action onFinish = null)
	{
		EnableRoot(MainMenu.Shop, true);

		// Cleared first because OnBuy can call this again for a rebuild.
		_shopDatas.Clear();
		var datas = GameMgr.DataMgr.ShopDataMgr.GetWholeDatas();

		yield return StartCoroutine(ShopScrollableList.Init(OnShopListIndexChanged));

		foreach (var data in datas)
		{
			var shopItemData = ClassSerializer.Decode<ShopData>(data.Value);

			// Keeps only visible Gem-tab items, and drops one-time items the account already
			// holds.
			if (shopItemData.Tab != ShopData.TabType.Gem)
				continue;

			if (shopItemData.Show == false)
				continue;

			if (shopItemData.SaleType == ShopData.SaleDuration.Once && GameMgr.AccountMgr.HasOnceItem(shopItemData.ItemId))
				continue;

			_shopDatas.Add(shopItemData);

			if (ShopScrollableList.TemplatePool.ReservedAmount < _shopDatas.Count)
				continue;

			ShopScrollableList.Add(shopItemData, (itemData, obj) =>
			{
				var shopButton = obj.GetComponent<ShopItemButton>();

				if (shopButton == null)
					return;

				shopButton.SetData(itemData);
			});
		}

		ShopScrollableList.CalcPanelSize(_shopDatas.Count);
		yield return null;
		ShopScrollableList.SetOnValueChanged(SaveLastScrollBarValue);

		EnableRoot(MainMenu.Shop, false);

		if (onFinish != null)
			onFinish();
	}

	public void OnClickShop()
	{
		AnalyticsMgr.LogScreen("Shop Menu");
		ToggleMenu(MainMenu.Shop, true);
	}

	public void OnShopListIndexChanged(int index, GameObject obj)
	{
		var shopButton = obj.GetComponent<ShopItemButton>();

		if (shopButton == null)
			return;

		shopButton.SetData(_shopDatas[index]);
	}

	/// <summary>
	/// Skin purchases rebuild the skin list. One-time purchases rebuild the shop, which then
	/// filters out the bought item, and afterwards restore the last menu.
	/// </summary>
	public void OnBuy(int shopId)
	{
		TopDock.UpdateUI();
		// The listener is removed before any rebuild; InitShopUI attaches it again once it has
		// finished, and a purchase that leaves the shop as it is attaches it at once.
		ShopScrollableList.RemoveOnValueChanged();

		var shopData = GameMgr.DataMgr.ShopDataMgr.GetData(shopId);

		if (shopData.ID != 0)
		{
			var type = RBUtil.GetItemType(shopData.ItemId);

			switch (type)
			{
				case ItemData.ItemType.Skin:

					StartCoroutine(InitChangeSkinUI());
					break;
			}

			if (shopData.SaleType == ShopData.SaleDuration.Once)
				StartCoroutine(InitShopUI(SetLastMenu));
			else
				ShopScrollableList.SetOnValueChanged(SaveLastScrollBarValue);
		}
	}

	public void OnClickShowAchievement()
	{
		AnalyticsMgr.LogScreen("Achievement Menu");
		Persistent.GamePlatformMgr.ShowAchievement();
	}

	private void InitSupportUI()
	{
		EnableRoot(MainMenu.Support, true);

		VersionText.text = Persistent.AppVersionMgr.GetVersionString();

		// Both DataLink popups get Init here; the option and language popups are only activated.
		OptionDetailPopup.gameObject.SetActive(true);
		DataLinkDetailPopup.gameObject.SetActive(true);
		DataLinkDetailPopup.Init();
		DataLinkCodeDetailPopup.gameObject.SetActive(true);
		DataLinkCodeDetailPopup.Init();
		LanguagePopup.gameObject.SetActive(true);

		EnableRoot(MainMenu.Support, false);
	}

	public void OnClickSupport()
	{
		AnalyticsMgr.LogScreen("Support Menu");
		ToggleMenu(MainMenu.Support, true);
	}

	public void OnClickEveryplayCommunity()
	{
		AnalyticsMgr.LogScreen("EveryplayCommunity");
		Everyplay.Show();
	}

	public void OnClickMailSend()
	{
		AnalyticsMgr.LogScreen("SendMail");
		Persistent.MailMgr.PopupMail();
	}

	public void OnClickAppRate()
	{
		AnalyticsMgr.LogScreen("AppRate");

		try
		{
			// The URL is picked by casting RuntimeAppType to an index; any exception is swallowed,
			// so a failed lookup leaves the click with no effect.
			Application.OpenURL(Persistent.BuildConfigData.GoogleAppRateURL[(int)Persistent.Instance.RuntimeAppType]);
		}
		catch (Exception)
		{
		}
	}

	public void OnClickCredits()
	{
		EndTransition(() =>
		{
			Persistent.SceneMgr.MoveScene(SceneType.CreditsScene.ToString(), SceneChangeType.Normal);
		});
	}
}
