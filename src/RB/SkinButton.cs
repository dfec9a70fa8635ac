/*
 * One skin cell in a list. When the skin is owned, its frame is coloured by grade and the icon is
 * shown normally. When not owned, the frame is dark grey and the icon is a black silhouette.
 * ChoiceCheck marks the account's current skin.
 */
using UnityEngine;
using UnityEngine.UI;
using DataClass;

namespace RB {
public class SkinButton : MonoBehaviour {
  public Button Button;
  public SkinData SkinData;
  public RawImage IconImage;
  public GameObject ChoiceCheck;
  public Image GradeFrame;

  void Awake() {
    ChoiceCheck.SetActive(false);
  }

  public void SetData(SkinData data) {
    var isUnlocked = GameMgr.AccountMgr.HasSkin(data.ID);
    SkinData = data;
    
    if(isUnlocked) {
      // Grade is offset by one into ColorKey, so grade 2 selects ColorKey value 3.
      GradeFrame.color = BRIVETIXUtil.GetColor((ColorKey)(SkinData.Grade + 1));
      IconImage.color = Color.white;
    } else {
      GradeFrame.color = BRIVETIXUtil.GetColor(ColorKey.DarkGrey);
      IconImage.color = Color.black;
    }
    IconImage.texture = RBUtil.CreateObjectIcon(data.ObjectId);
    Select(data.ID == GameMgr.AccountMgr.GetCurrentSkinId());
  }

  public void Select(bool select) {
    ChoiceCheck.SetActive(select);
  }
}
}
