/*
 * The options popup mirrors the settings held by OptionMgr. Each toggle handler flips a setting
 * through OptionMgr and then re-reads the stored flag to set its image, so the images follow the
 * stored state rather than the click. Init syncs every image before showing the popup. The shadow
 * and action pad helpers are shared by Init and the toggle handlers.
 */
using UnityEngine;
using UnityEngine.UI;
using Common;

namespace RB {
public class OptionDetailPopup : BasePopup {
  public Animator PopupController;
  public Image ShadeBackground;
  public GameObject EveryplayOffImage;
  public GameObject BgmOffImage;
  public GameObject FxSoundOffImage;
  public GameObject FpsEcoOffImage;
  public GameObject ShadowOffImage;
  public GameObject ShadowNoneImage;
  public GameObject ShadowLowImage;
  public GameObject ShadowHighImage;
  public GameObject PlusPadImage;
  public GameObject XPadImage;
  public Button EveryplayRecButton;

  public void Init() {
    EveryplayOffImage.SetActive(!OptionMgr.IsEveryplayRec);
    BgmOffImage.SetActive(!OptionMgr.IsBgmPlaying);
    FxSoundOffImage.SetActive(!OptionMgr.IsFxSoundPlaying);
    FpsEcoOffImage.SetActive(!OptionMgr.IsFpsEco);
    SetShadowOption();
    SetActionPadOption();

    // Recording can be switched only while GameMgr reports state None.
    EveryplayRecButton.interactable = (GameMgr.GetGameState() == GameMgr.GameState.None);

    PopUp();
  }

  public void OnEveryplayToggle() {
    OptionMgr.ToggleEveryplayRec();
    EveryplayOffImage.SetActive(!OptionMgr.IsEveryplayRec);
  }

  public void OnBgmToggle() {
    OptionMgr.ToggleBgm();
    BgmOffImage.SetActive(!OptionMgr.IsBgmPlaying);
  }

  public void OnFxSoundToggle() {
    OptionMgr.ToggleFxSound();
    FxSoundOffImage.SetActive(!OptionMgr.IsFxSoundPlaying);
  }

  public void OnFpsEcoToggle() {
    OptionMgr.ToggleFpsEco();
    FpsEcoOffImage.SetActive(!OptionMgr.IsFpsEco);
  }

  public void OnShadowToggle() {
    OptionMgr.ToggleShadow();
    SetShadowOption();
  }

  public void OnActionPadToggle() {
    OptionMgr.ToggleActionPad();
    SetActionPadOption();
  }

  private void SetShadowOption() {
    // Shadow level None turns on both the off and none images.
    ShadowOffImage.SetActive(OptionMgr.ShadowFlag == (int)OptionMgr.ShadowType.None);
    ShadowNoneImage.SetActive(OptionMgr.ShadowFlag == (int)OptionMgr.ShadowType.None);
    ShadowLowImage.SetActive(OptionMgr.ShadowFlag == (int)OptionMgr.ShadowType.Low);
    ShadowHighImage.SetActive(OptionMgr.ShadowFlag == (int)OptionMgr.ShadowType.High);
  }

  private void SetActionPadOption() {
    // Any ActionPadFlag value other than PlusPad or XPad leaves both pad images as they were.
    switch(OptionMgr.ActionPadFlag) {
      case (int)OptionMgr.PadType.PlusPad:
        PlusPadImage.SetActive(true);
        XPadImage.SetActive(false);
        break;
      case (int)OptionMgr.PadType.XPad:
        PlusPadImage.SetActive(false);
        XPadImage.SetActive(true);
        break;
    }
    // The new pad type is pushed to the live player when one exists, so the change takes effect
    // mid-game.
    if(Mediator.Player) {
      Mediator.Player.ActionPad.SetActionPadType();
    }
  }

  public void OnCancel() {
    PopDown();
  }

  public void OnOpen() {
    Init();
  }

  /// <summary>
  /// Opens normally and then makes the shade fully transparent (alpha 0).
  /// </summary>
  public void OnOpenNoShadow() {
    Init();
    ShadeBackground.color = new Color(0, 0, 0, 0);
  }
}
}
