/*
 * A detail popup for the skin behind a SkinButton. It rebuilds the 3D preview and shows the
 * number, per-mil speed and jump, component descriptions and grade stars. An unowned skin shows
 * "???", a black material and a disabled OK. OK passes the button to LobbyScene.SelectSkin and
 * closes. The model is shown when the popup starts and destroyed on pop-down.
 */
using UnityEngine;
using UnityEngine.UI;
using Common;
using System.Text;
using DataClass;

namespace RB {
public class SkinDetailPopup : BasePopup {
  public LobbyScene Scene;
  public GameObject ModelViewRoot;
  public CanvasDragger CanvasDragger;
  public Text Number;
  public Text SkinName;
  public Text Speed;
  public Text JumpPower;
  public TextDisplayer Description;
  public Material BlackMaterial;
  public Button OkButton;
  public GameObject OkDisabledImage;
  public Image[] GradeStars;

  private GameObject _model;
  private SkinButton _relatedButton;
  private readonly Vector3 _modelPosition = new Vector3(1f, -40f, -60f);
  private readonly Vector3 _modelRotation = new Vector3(15f, 120f, 335f);
  private readonly Vector3 _modelScale = new Vector3(100, 100, 100);

  public void Init(SkinButton button) {
    _relatedButton = button;

    SkinData skinData = _relatedButton.SkinData;

    // The previous model is destroyed at once, so only one exists even if Init runs again before
    // Close's listener fires.
    if(_model) {
      DestroyImmediate(_model);
    }

    _model = RBUtil.CreateObject(skinData.ObjectId);
    RBUtil.SetLayerRecursive(_model.transform, gameObject.layer);
    _model.transform.SetParent(ModelViewRoot.transform);
    _model.transform.localPosition = _modelPosition;
    _model.transform.localRotation = Quaternion.Euler(_modelRotation);
    _model.transform.localScale = _modelScale;
    CanvasDragger.Owner = _model.transform;
    _model.SetActive(false);

    // The displayed number is ID minus 40000, so ID 40012 shows "No. 12".
    Number.text = string.Format("No. {0}", (skinData.ID - 40000));
    ObjectData objData = GameMgr.DataMgr.ObjectDataMgr.GetData(skinData.ObjectId);
    Speed.text = BRIVETIXUtil.PerMil(objData.Speed).ToString();
    JumpPower.text = BRIVETIXUtil.PerMil(objData.JumpHeight).ToString();

    // Grade
    SetActionDescription(objData.Components);
    // Stars below the grade are shown; grade 3 with five stars shows the first three.
    for(int i = 0; i < GradeStars.Length; i++) {
      GradeStars[i].gameObject.SetActive(i < skinData.Grade);
    }

    if(GameMgr.AccountMgr.HasSkin(skinData.ID)) {
      SkinName.text = TextLoader.GetText(objData.NameId);
      OkButton.interactable = true;
    } else {
      SkinName.text = "???";
      OkButton.interactable = false;
      // Only the root's MeshRenderer receives the black material.
      _model.GetComponent<MeshRenderer>().sharedMaterial = BlackMaterial;
    }
    // The disabled overlay mirrors OK's interactable state set just above.
    OkDisabledImage.SetActive(!OkButton.interactable);
    // Set, not added, so each Init leaves one listener on the handler.
    PopupEventHandler.OnPopupStartListener = () => {
      _model.SetActive(true);
    };
    PopUp();
  }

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
    Scene.SelectSkin(_relatedButton);
    Close();
  }

  public void OnCancel() {
    Close();
  }

  /// <summary>
  /// Null or empty input shows "-". Otherwise it writes one localized description per component,
  /// separated by newlines, so two components give "A\nB".
  /// </summary>
  private void SetActionDescription(string[] actions) {
    if(null == actions || 0 == actions.Length) {
      Description.SetText("-");
      return;
    }

    StringBuilder descriptionBuilder = new StringBuilder(actions.Length);
    for(int i = 0; i < actions.Length; i++) {
      if(i != 0) {
        descriptionBuilder.Append("\n");
      }
      ComponentData component = GameMgr.DataMgr.ComponentDataMgr.GetData(actions[i]);
      descriptionBuilder.Append(TextLoader.GetText(component.DescriptionId));
    }
    Description.SetText(descriptionBuilder.ToString());
  }
}
}
