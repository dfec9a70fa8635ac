/*
 * A top bar showing the current skin thumbnail and frame, the nickname, and the star, jewel and
 * gold counts from AccountMgr. UpdateUI refreshes everything and also runs on Awake. Each counter
 * marks its StretchCanvas dirty after its text changes, and AdjustPanels then chains the panels
 * leftward from the gold panel.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using Common;

namespace RB {
public class TopDock : MonoBehaviour {
  /// <summary>
  /// Invoked by OnClickThumbnail, and only when a handler is set.
  /// </summary>
  public System.Action OnClick;
  public RawImage ThumbImage;
  public Image SkinFrame;
  public Text NicknameText;
  public StretchCanvas StarCanvas;
  public Text StarText;
  public StretchCanvas JewelCanvas;
  public Text JewelText;
  public StretchCanvas GoldCanvas;
  public Text GoldText;

  void Awake() {
    UpdateUI();
  }

  public void OnClickThumbnail() {
    if(OnClick != null) {
      OnClick();
    }
  }

  public void SetNickname(string nickname) {
    NicknameText.text = nickname;
  }

  public void SetStar(string star) {
    StarText.text = star;
    StarCanvas.SetDirty();
  }

  public void SetGold(string gold) {
    GoldText.text = gold;
    GoldCanvas.SetDirty();
  }

  public void SetJewel(string jewel) {
    JewelText.text = jewel;
    JewelCanvas.SetDirty();
  }

  public void SetSkinData() {
    DataClass.SkinData skinData = RBUtil.GetCurrentSkinData();
    ThumbImage.texture = RBUtil.CreateSkinIcon(skinData.ID);
    // The same grade-plus-one colour offset as SkinButton, so grade 1 selects ColorKey value 2.
    SkinFrame.color = BRIVETIXUtil.GetColor((ColorKey)(skinData.Grade + 1));
  }

  public void UpdateUI() {
    SetSkinData();
    SetNickname(GameMgr.AccountMgr.GetNickname());
    SetStar(GameMgr.AccountMgr.GetStarCount().ToString());
    SetGold(GameMgr.AccountMgr.GetGold().ToString());
    SetJewel(GameMgr.AccountMgr.GetJewel().ToString());
    StartCoroutine(AdjustPanels());
  }

  private IEnumerator AdjustPanels() {
		// The sizes are read one frame after the texts change and the SetDirty calls above.
		yield return null;
    // Each panel sits 5 units left of its neighbour's x minus that neighbour's width. Gold at x
    // -20 with width 100 puts jewel at -125.
    JewelCanvas.Parent.anchoredPosition = new Vector2(GoldCanvas.Parent.anchoredPosition.x - GoldCanvas.Parent.sizeDelta.x - 5f, JewelCanvas.Parent.anchoredPosition.y);
    StarCanvas.Parent.anchoredPosition = new Vector2(JewelCanvas.Parent.anchoredPosition.x - JewelCanvas.Parent.sizeDelta.x - 5f, StarCanvas.Parent.anchoredPosition.y);
  }
}
}
