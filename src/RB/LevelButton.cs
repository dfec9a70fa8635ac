/*
 * Map selection button. SetData puts it in one of three states: locked behind a gold cost, opened,
 * or closed until the previous map is cleared. It also shows the map's reward icon when there is
 * one. A locked button opens a confirmation popup whose OK runs UnlockRequest, which checks and
 * spends gold, records the unlock, refreshes the button and notifies the static OnUnlock
 * listeners.
 */
using System;
using System.Linq;
using System.Text;
using Common;
using DataClass;
using RB;
using UnityEngine;
using UnityEngine.UI;

namespace RB
{
[RequireComponent(typeof(Button))]
public class LevelButton : MonoBehaviour
{
    /// <summary>
    /// Static, so a handler set here fires for an unlock on any level button.
    /// </summary>
    public static Action OnUnlock;
    /// <summary>
    /// Read when Opened adds it as the click listener, so it has to be set before SetData.
    /// </summary>
    public UnityEngine.Events.UnityAction OnOpenClick;

    public Button Button;
    public MapData MapData;
    public LocalizeText MapName;
    public Image Background;
    public Color[] TypeColor;
    public GameObject EmptyStarIcon;
    public GameObject ClearStarIcon;
    public GameObject LockIcon;

    public GameObject DisabledShadow;

    public ItemCountPanel UnlockGoldPanel;

    [Header("Reward")]
    public GameObject RewardRoot;
    public RawImage RewardThumbnail;
    public GameObject RewardCheckIcon;

    private void Awake()
    {
        Button.interactable = false;
        DisabledShadow.SetActive(false);
        ClearStarIcon.SetActive(false);
        LockIcon.SetActive(false);
    }

    public void SetData(MapData mapData)
    {
        // Listeners are cleared first because each state method adds its own click handler and
        // SetData runs again after an unlock.
        Button.onClick.RemoveAllListeners();
        MapData = mapData;
        // The map type's integer value indexes TypeColor, so the array needs an entry for each
        // type used.
        Background.color = TypeColor[(int) MapData.Type];
        MapName.gameObject.SetActive(true);
        MapName.SetText(mapData.NameId);

        bool needUnlock = false;

        // A map needs unlocking only if its data marks it lockable and the account still reports
        // it locked.
        if (MapData.Locked)
            needUnlock = GameMgr.AccountMgr.IsLocked(mapData.ID);

        if (needUnlock)
        {
            Locked();
        }
        else
        {
            // A PrevMapId of 0 means no prerequisite, so the map opens at once.
            bool isPreClear = MapData.PrevMapId == 0 || GameMgr.AccountMgr.IsClear(MapData.PrevMapId);
            if (isPreClear)
            {
                Opened();
            }
            else
            {
                Closed();
            }
        }

        // Set reward:
        if (GameMgr.DataMgr.RewardDataMgr.IsExist(MapData.RewardId))
        {
            RewardData rewardData = GameMgr.DataMgr.RewardDataMgr.GetData(MapData.RewardId);
            RewardRoot.SetActive(true);
            // The check icon shows once this map is cleared.
            RewardCheckIcon.SetActive(GameMgr.AccountMgr.IsClear(MapData.ID));

            ItemData itemData = GameMgr.DataMgr.ItemDataMgr.GetData(rewardData.ItemId);

            RewardThumbnail.texture = RBUtil.CreateItemIcon(itemData);
        }
        else
        {
            RewardRoot.SetActive(false);
            RewardCheckIcon.SetActive(false);
        }
    }

    public void Opened()
    {
        bool isMissionClear = GameMgr.AccountMgr.IsMissionClear(MapData.ID);
        bool isClear = GameMgr.AccountMgr.IsClear(MapData.ID);

        // The empty star shows once the map is cleared, and the clear star once its mission is
        // cleared.
        EmptyStarIcon.SetActive(isClear);
        ClearStarIcon.SetActive(isMissionClear);
        LockIcon.SetActive(false);
        DisabledShadow.SetActive(false);
        UnlockGoldPanel.gameObject.SetActive(false);
        Button.interactable = true;

        Button.onClick.AddListener(OnOpenClick);
    }

    public void Locked()
    {
        MapName.gameObject.SetActive(false);
        EmptyStarIcon.SetActive(false);
        ClearStarIcon.SetActive(false);
        LockIcon.SetActive(true);
        DisabledShadow.SetActive(true);
        UnlockGoldPanel.gameObject.SetActive(true);
        UnlockGoldPanel.UpdateUI(MapData.UnlockCost.ToString());
        // Stays interactable so the click can offer the unlock.
        Button.interactable = true;

        Button.onClick.AddListener(
                                   () =>
                                   {
                                       StringBuilder sb = new StringBuilder();
                                       sb.AppendLine(Common.TextLoader.GetText("UI_UnlockConfirm"));
                                       sb.AppendFormat("<color=yellow>[{0}: {1}{2}]</color>",
                                                       Common.TextLoader.GetText("Item_Gold"), "x",
                                                       MapData.UnlockCost);

                                       StartCoroutine(GeneralPopup.Popup(new GeneralPopupConstructor
                                       {
                                           Type = GeneralPopup.GeneralPopupType.Select,
                                           Property = BasePopup.PopupProperty.CanNotCancel,
                                           Title = TextLoader.GetText("UI_Information"),
                                           Content = sb.ToString(),
                                           OnOk = UnlockRequest,
                                           Align = TextAnchor.MiddleCenter,
                                       }));
                                   });
    }

    public void UnlockRequest()
    {
        // SetData is re-run before gold is deducted so the button shows its new state. The
        // analytics value adds the cost back to the remaining gold, e.g. 300 left after spending
        // 200 is logged as 500.
        if (MapData.UnlockCost <= GameMgr.AccountMgr.GetGold())
        {
            GameMgr.AccountMgr.UpdateMapUnlockData(MapData.ID);
            SetData(MapData);
            GameMgr.AccountMgr.AddGold(-MapData.UnlockCost);
            StringBuilder builder = new StringBuilder();
            builder.AppendFormat(" {0} {1} ", Common.TextLoader.GetText("UI_UnlockComplete"),
                                 Common.TextLoader.GetText(MapData.NameId));
            StartCoroutine(GeneralPopup.Popup(new GeneralPopupConstructor
            {
                Type = GeneralPopup.GeneralPopupType.Info,
                Title = TextLoader.GetText("UI_Information"),
                Content = builder.ToString(),
                Align = TextAnchor.MiddleCenter,
            }));
            AnalyticsMgr.LogEvent(builder.ToString(), "Unlock",
                                  "PrevGold", (GameMgr.AccountMgr.GetGold() + MapData.UnlockCost));

            if (OnUnlock != null)
                OnUnlock();
        }
        else
        {
            Toaster.Toast("UI_NotEnough_Gold", 1.5f);
        }
    }

    /// <summary>
    /// Closed buttons get no click listener and cannot be pressed.
    /// </summary>
    public void Closed()
    {
        EmptyStarIcon.SetActive(true);
        ClearStarIcon.SetActive(false);
        LockIcon.SetActive(false);
        DisabledShadow.SetActive(true);
        UnlockGoldPanel.gameObject.SetActive(false);

        Button.interactable = false;
    }
}
} // namespace RB
