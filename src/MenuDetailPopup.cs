/*
 * A popup with open and cancel handlers. AddCancelListener replaces any earlier pop-down-finish
 * callback rather than adding one.
 */
using UnityEngine;
using Common;

public class MenuDetailPopup : BasePopup {
  public void AddCancelListener(System.Action action) {
    PopupEventHandler.OnPopdownFinishListener = action;
  }

  public void OnCancel() {
    PopDown();
  }

  public void OnOpen() {
    PopUp();
  }
}
