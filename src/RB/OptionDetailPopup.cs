using UnityEngine;
using UnityEngine.UI;
using Common;

namespace RB {
/// <summary>
/// Options popup. Each toggle changes OptionMgr first and then redraws its "off" indicator from the
/// new state.
/// </summary>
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

    // Recording can only be toggled when no game is in progress.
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
    // Shadow levels are 0 = off, 1 = low, 2 = high. Level 0 turns on both the off and none images.
    ShadowOffImage.SetActive(OptionMgr.ShadowFlag == 0);
    ShadowNoneImage.SetActive(OptionMgr.ShadowFlag == 0);
    ShadowLowImage.SetActive(OptionMgr.ShadowFlag == 1);
    ShadowHighImage.SetActive(OptionMgr.ShadowFlag == 2);
  }

  private void SetActionPadOption() {
    // Any ActionPadFlag value other than 0 or 1 leaves both pad images as they were.
    switch(OptionMgr.ActionPadFlag) {
      case 0:
        PlusPadImage.SetActive(true);
        XPadImage.SetActive(false);
        break;
      case 1:
        PlusPadImage.SetActive(false);
        XPadImage.SetActive(true);
        break;
    }
    // In a game, the live player's pad is switched at once. In the lobby there is no player.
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

  public void OnOpenNoShadow() {
    Init();
    // Init shows the shade as normal. It is then made fully transparent for this variant.
    ShadeBackground.color = new Color(0, 0, 0, 0);
  }
}
}
