/*
 * Fills one leaderboard row. The stored nickname is split on ':' into an oid and a name and shown
 * as "name (oid)". The row is highlighted when both parts match the account. It also sets the
 * record time and the skin thumbnail.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using Common;

public class RankLabel : MonoBehaviour {
  /// <summary>
  /// The values give split indices: Oid is 0 and Nickname is 1.
  /// </summary>
  public enum Sets {
    Oid,
    Nickname
  }

  public Text Rank;
  public Text Nickname;
  public Text Record;
  public RawImage Thumbnail;
  public GameObject Highlight;

  public void SetData(RB.RankData rankData) {
    // Rank
    Rank.text = rankData.Rank.ToString();

    // Nickname
    var nicknameParts = rankData.Nickname.Split(Convert.ToChar(":"));
    // For example, "123:Player" is shown as "Player (123)".
    Nickname.text = String.Format("{0} ({1})", nicknameParts[(int)Sets.Nickname], nicknameParts[(int)Sets.Oid]);

    // Highlight
    bool isMine = false;
    // The oid part goes through int.Parse, and both name and oid must match the account for a
    // highlight.
    if(GameMgr.AccountMgr.GetNickname().Equals(nicknameParts[(int)Sets.Nickname])
      && GameMgr.AccountMgr.GetOid() == int.Parse(nicknameParts[(int)Sets.Oid])) {
      isMine = true;
    }
    Highlight.SetActive(isMine);

    // Record
    TimeSpan record = TimeSpan.FromMilliseconds(rankData.RecordMs);
    Record.text = BRIVETIXUtil.GetTimeString(record);

    // Thumbnail
    Thumbnail.gameObject.SetActive(GameMgr.DataMgr.SkinDataMgr.IsExist(rankData.SkinId));
    if(GameMgr.DataMgr.SkinDataMgr.IsExist(rankData.SkinId)) {
      Thumbnail.texture = RB.RBUtil.CreateSkinIcon(rankData.SkinId);
    }
  }
}
