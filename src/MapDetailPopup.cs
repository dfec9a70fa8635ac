/*
 * Shows one map's details and, on a second page, its leaderboard. Init returns the popup to the
 * detail page and fills it from the MapData and the account. It starts the preview image loading,
 * requests the player's own rank and then shows the popup. RankButton is rewired on every page
 * switch, so the same button toggles between the two pages. IsFirstRankView decides when the rank
 * list is fetched, and RankPage and IsMaxPage carry paging state between InitRankList and the next
 * and previous handlers.
 */
using UnityEngine;
using UnityEngine.UI;
using Common;
using DataClass;
using System;
using System.Collections;
using RB;

public class MapDetailPopup : BasePopup {
#region FIELD
	[Header("General")]
  public LobbyScene Scene;
  public MapData MapData;
  public GameObject ClearStar;
	public GameObject MissionClearStar;
	public LocalizeText MapName;
  public Button PlayButton;

  [Header("MapDetail")]
  public GameObject MapDetailPageRoot;
  public RawImage MapPreviewImage;
  public Text Description;
  public LocalizeText DescriptionLoader;
  public Text MissionRecord;
  public Text BestRecord;
  public Text RewardName;
  public GameObject RewardCheckIcon;
  public RawImage RewardThumbnail;

  [Header("Rank")]
  public GameObject RankPageRoot;
  public RankLabel MyRankLabel;
  public Text MyRankDescription;
  public Button RankButton;
  public Button NextPageButton;
  public Button PrevPageButton;
  public GameObject RankPageImage;
  public GameObject MapDetailPageImage;
  public GameObject RankDisabledImage;
  public bool IsMaxPage;
  public bool IsFirstRankView = true;
  public ScrollableList RankList;
  public int RankPage;
#endregion

	/// <summary>
	/// The preview stays hidden until the async icon load in Init hands over a texture.
	/// </summary>
	void Awake() {
		MapPreviewImage.gameObject.SetActive(false);
	}

	/// <summary>
	/// Puts the popup back on the detail page and sets the flag, so the next visit to the rank page
	/// reloads the list from page 0.
	/// </summary>
	public void Reset() {
		IsFirstRankView = true;
		OnMapDetailPage();
	}

	/// <summary>
	/// Reset runs first so the page and the flag start fresh. The old texture is cleared so the
	/// previous map's preview does not show while the new one loads.
	/// </summary>
	public void Init(MapData mapData, bool isPopup = true) {
		Reset();
		MapData = mapData;
		MapPreviewImage.gameObject.SetActive(false);
		MapPreviewImage.texture = null;
    RankButton.interactable = MapData.IsShowRank;
    RankDisabledImage.SetActive(!MapData.IsShowRank);
    StartCoroutine(RBUtil.CreateMapPreviewIconAsync(MapData, (Texture2D texture) => {
      MapPreviewImage.gameObject.SetActive(true);
      MapPreviewImage.texture = texture;
    }));
		// The listener is assigned, not added, so only the latest map's unload runs on pop-down.
		// The path comes from client config, is formatted with ResourceName, and has ".png"
		// stripped to form the asset name.
		PopupEventHandler.OnPopdownMiddleListener = () => {
			string path = "Icon/Map/" + GameMgr.ClientConfigData.GetResourcePath(ResourcePath.MapPreviewPath);
			var file = String.Format (path, MapData.ResourceName).Replace(".png", String.Empty);
			ResourceMgr.UnloadAsset(file);
		};

    // Set Data
    MapName.SetText(MapData.NameId);
    DescriptionLoader.Reset();
    // The creator is appended, after a space, to whatever Description holds once DescriptionLoader
    // has been reset.
    Description.text += " " + MapData.Creator;
    TimeSpan recordSpan = TimeSpan.FromMilliseconds(MapData.MissionRecordMs);
    MissionRecord.text = BRIVETIXUtil.GetTimeString(recordSpan);
    // A cleared map shows the best time and a white-tinted preview. An uncleared map shows a
    // placeholder time and a black silhouette, with both stars off.
    if(GameMgr.AccountMgr.IsClear(MapData.ID)) {
      int bestMs = GameMgr.AccountMgr.GetBestRecordMs(MapData.ID);
      // A negative stored record is clamped, so -1 ms is shown as a zero time.
      bestMs = Math.Max(0, bestMs);

      TimeSpan bestRecordSpan = TimeSpan.FromMilliseconds(bestMs);
      BestRecord.text = BRIVETIXUtil.GetTimeString(bestRecordSpan);
      MapPreviewImage.color = Color.white;
      ClearStar.SetActive(true);
      MissionClearStar.SetActive(GameMgr.AccountMgr.IsMissionClear(MapData.ID));
    } else {
      BestRecord.text = "--:--.--";
      MapPreviewImage.color = Color.black;
      ClearStar.SetActive(false);
      MissionClearStar.SetActive(false);
    }

    // The reward row is filled only when the reward id exists. Its check icon shows when the map
    // is cleared.
    if(GameMgr.DataMgr.RewardDataMgr.IsExist(MapData.RewardId)) {
      RewardData rewardData = GameMgr.DataMgr.RewardDataMgr.GetData(MapData.RewardId);
      RewardCheckIcon.SetActive(GameMgr.AccountMgr.IsClear(MapData.ID));
      ItemData itemData = GameMgr.DataMgr.ItemDataMgr.GetData(rewardData.ItemId);

      RewardThumbnail.gameObject.SetActive(true);
      RewardThumbnail.texture = RBUtil.CreateItemIcon(itemData);
      RewardName.text = TextLoader.GetText(RBUtil.GetItemNameId(itemData));
      // An amount is appended only when there is exactly one. For example, name "Gold" with Amount
      // [100] gives "Gold x100", while two amounts give the bare name.
      if(rewardData.Amount.Length == 1) {
        RewardName.text = String.Format("{0} x{1}",RewardName.text, rewardData.Amount[0]);
      }
    } else {
      RewardName.text = String.Empty;
      RewardThumbnail.gameObject.SetActive(false);
      RewardCheckIcon.SetActive(false);
    }

    // Reset has just set this flag, so Init starts the own-rank request every time.
    if(IsFirstRankView) {
      StartCoroutine(InitMyRank());
    }

		PopUp(isPopup);
	}

  public void OnPlay() {
    // The map id and gold spawn must be stored before the scene changes, because the next scene is
    // entered right after.
    GameMgr.AccountMgr.SetCurrentMapId(MapData.ID);
		RB.Mediator.GoldSpawn = DataClass.MapProperty.GenerateGoldLocal(MapData);
    Scene.NextScene();
  }

  public void OnCancel() {
		// Clears the remembered map so that cancelling leaves no last map selected.
		RB.Mediator.LastMapData = default(MapData);
    PopDown();
  }

  public void OnMapDetailPage() {
    MapDetailPageRoot.SetActive(true);
    RankPageRoot.SetActive(false);
    // Each page shows the icon of the other page on the toggle button.
    RankPageImage.SetActive(true);
    MapDetailPageImage.SetActive(false);
    // Removing listeners first keeps exactly one handler on RankButton, so a click switches pages
    // once.
    RankButton.onClick.RemoveAllListeners();
    RankButton.onClick.AddListener(OnRankPage);
  }

  public void OnRankPage() {
    // Guards against a direct call as well as the disabled button.
    if(!MapData.IsShowRank) {
      return;
    }
    MapDetailPageRoot.SetActive(false);
    RankPageRoot.SetActive(true);
    RankPageImage.SetActive(false);
    MapDetailPageImage.SetActive(true);
    
    // Only the first visit after Reset loads page 0. Later toggles keep the list and page that are
    // already loaded.
    if(IsFirstRankView) {
      RankPage = 0;
      StartCoroutine(InitRankList());
    }
    RankButton.onClick.RemoveAllListeners();
    RankButton.onClick.AddListener(OnMapDetailPage);
  }

  /// <summary>
  /// Loads page RankPage of the leaderboard into RankList. All three buttons stay disabled until
  /// either callback re-enables them, which blocks overlapping requests.
  /// </summary>
  public IEnumerator InitRankList() {
    if(!MapData.IsShowRank) {
      yield break;
    }

    RankButton.interactable = false;
    NextPageButton.interactable = false;
    PrevPageButton.interactable = false;
    // The flag is cleared before the request, so toggling pages while it runs does not start a
    // second load.
    IsFirstRankView = false;

    // The network loading indicator started here is stopped in both the success and the error
    // callback.
    Persistent.LoadingMgr.StartNetworkLoading();
    yield return RankList.Init();
    yield return StartCoroutine(Persistent.ConnectionMgr.Request<RankRequest, RankResponse>(
      new RankRequest {
        MapId = MapData.ID,
        Page = RankPage
      },
      (RankResponse response) => {
        var rankDatas = response.RankDatas;
        if(rankDatas != null) {
          for(int i = 0; i < rankDatas.Length; i++) {
            // Entries whose index is above the pool's ReservedAmount are skipped. With
            // ReservedAmount 5, indices 0 to 5 are added and 6 onward are not.
            if(RankList.TemplatePool.ReservedAmount < i) {
              continue;
            }
            RankList.Add<RankData>(rankDatas[i], (RankData rankData, GameObject obj) => {
              RankLabel scrollElement = obj.GetComponent<RankLabel>();
              if(scrollElement == null) {
                return;
              }
              scrollElement.SetData(rankData);
            });
          }
          RankList.CalcPanelSize(rankDatas.Length);
        }
        Persistent.LoadingMgr.StopNetworkLoading();
        RankButton.interactable = true;
        NextPageButton.interactable = true;
        PrevPageButton.interactable = true;
        // A page with fewer than 9 rows, or with none, is treated as the last one. Eight rows
        // blocks OnNextPage, while nine allows another page.
        IsMaxPage = ((rankDatas == null) || rankDatas.Length < 9);
      },
      (RankResponse response) => {
        // On error IsMaxPage keeps its previous value. Only the buttons and the loading indicator
        // are restored.
        Persistent.LoadingMgr.StopNetworkLoading();
        RankButton.interactable = true;
        NextPageButton.interactable = true;
        PrevPageButton.interactable = true;       
        Toaster.Toast("UI_UnknownError", 1.5f);
      }
    ));
  }

  /// <summary>
  /// Shows either the rank row or the message text, never both. The "None" default leaves the
  /// message text unchanged, as in SetMyRankLabel(true).
  /// </summary>
  public void SetMyRankLabel(bool isRanked, string description = "None") {
    MyRankLabel.gameObject.SetActive(isRanked);
    MyRankDescription.gameObject.SetActive(!isRanked);
    if(description != "None") {
      MyRankDescription.text = TextLoader.GetText(description);
    }
  }

  /// <summary>
  /// Fills the player's own rank row. The message reads "UI_NowLoading" until a response replaces
  /// it, and a success with null or empty RankDatas leaves that message in place.
  /// </summary>
  public IEnumerator InitMyRank() {
    if(!MapData.IsShowRank) {
      SetMyRankLabel(false, "UI_NotShowRank");
      yield break;
    }

    SetMyRankLabel(false, "UI_NowLoading");
    yield return Persistent.ConnectionMgr.Request<MyRankRequest, RankResponse>(
      new MyRankRequest {
        Uuid = GameMgr.AccountMgr.GetUuid(),
        MapId = MapData.ID
      },
      (RankResponse response) => {
        var rankDatas = response.RankDatas;
        if(rankDatas != null) {
          if(0 < rankDatas.Length) {
            SetMyRankLabel(true);
            // The first entry is taken as the player's row. Highlight is switched off after
            // SetData, which would otherwise turn it on for the player's own row.
            MyRankLabel.SetData(rankDatas[0]);
            MyRankLabel.Highlight.SetActive(false);
          }
        }
      },
      (RankResponse response) => {
        // "NotRanked" is reported as a plain message. Any other error code also raises a toast.
        if(response.BaseErrorCode == "NotRanked") {
          SetMyRankLabel(false, "UI_NotRanked");
        } else {
          SetMyRankLabel(false, "UI_UnknownError");
          Toaster.Toast("UI_UnknownError", 1.5f);
        }
      }
    );
  }

  public void OnNextPage() {
    // IsMaxPage comes from the last successful page load.
    if(IsMaxPage) {
      return;
    }
    RankPage++;
    StartCoroutine(InitRankList());
  }

  public void OnPrevPage() {
    // Page 0 is the lowest, so RankPage never goes negative here.
    if(RankPage == 0) {
      return;
    }
    RankPage--;
    StartCoroutine(InitRankList());
  }
} 
