/*
 * Shows an obtained reward: the item's 3D model posed under ModelViewRoot and draggable through
 * CanvasDragger, with its name, amount and description. The model stays hidden until the
 * popup-start listener activates it. The pop-down listener that Close sets destroys it. When
 * RewardMgr returns no object, only the texts are shown.
 */
using UnityEngine;
using UnityEngine.UI;
using Common;
using DataClass;

namespace RB {
public class RewardPopup : BasePopup {
  public GameObject ModelViewRoot;
  public CanvasDragger CanvasDragger;
  public Text RewardName;
  public TextDisplayer RewardDescription;
  public Material BlackMaterial;
  public Button OkButton;

  /// <summary>
  /// This can be null when the item has no reward object, and every use checks it.
  /// </summary>
  private GameObject _model;
  private readonly Vector3 _modelPosition = new Vector3(1f, -40f, -60f);
  private readonly Vector3 _modelRotation = new Vector3(15f, 120f, 335f);
  private readonly Vector3 _modelScale = new Vector3(100, 100, 100);

  public void Init(RewardResult rewardResult) {
		_model = GameMgr.RewardMgr.GetRewardObject(rewardResult.ItemId);

    if(_model) {
      // The root and, through SetLayerRecursive, every child take this popup's layer.
      _model.layer = this.gameObject.layer;
      _model.transform.SetParent(ModelViewRoot.transform);
      _model.transform.localPosition = _modelPosition;
      _model.transform.localRotation = Quaternion.Euler(_modelRotation);
      _model.transform.localScale = _modelScale;
      RBUtil.SetLayerRecursive(_model.transform, gameObject.layer);
      CanvasDragger.Owner = _model.transform;
      _model.SetActive(false);
      // Set, not added, so each Init leaves one listener on the handler.
      PopupEventHandler.OnPopupStartListener = () => {
        if(_model) {
          _model.SetActive(true);
        }
      };
    }
    // An amount of 0 is shown as 1, so Amount 0 reads "Name x 1".
    int rewardAmount = rewardResult.Amount == 0 ? 1 : rewardResult.Amount;
		RewardName.text = GameMgr.RewardMgr.GetRewardName(rewardResult.ItemId) + " x " + rewardAmount;
    RewardDescription.SetText(TextLoader.GetText(rewardResult.DescriptionId));
    Persistent.SoundMgr.Play2D("UI_Popup");
    PopUp();
  }

  /// <summary>
  /// The listener is registered right after PopDown is called. It destroys the model when the
  /// handler fires, so the model is gone after the popup closes.
  /// </summary>
  public void Close() {
    PopDown();
    PopupEventHandler.OnPopdownMiddleListener = () => {
      if(_model) {
        _model.SetActive(false);
        Destroy(_model);
      }
    };
  }

  public void OnOK() {
    Close();
  }

  public void OnCancel() {
    Close();
  }
}
}
