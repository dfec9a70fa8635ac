/*
 * One entry in the shop list. SetData fills the name, amount or description, price and currency
 * icon from a ShopData. BuyRequest first checks that account data is saved, then BuyRequestItem
 * builds a confirmation from the labels currently shown. On OK it sends a purchase for the stored
 * shop id.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Text;
using Common;
using DataClass;

namespace RB {
public class ShopItemButton : MonoBehaviour {
  #region FIELD
  public RectTransform RectTransform;
  public ScrollableList Owner;
  public LocalizeText ItemName;
  public LocalizeText ItemDescription;
  public LocalizeText ItemPrice;
  public Button Button;
  public RawImage ThumbnailIcon;
  public RawImage GoldIcon, JewelIcon;
  public Color CashColor;
  public Color JewelColor;
  public Color GoldColor;

  /// <summary>
  /// BuyRequestItem reads this, so SetData must run before a purchase is requested.
  /// </summary>
  public PriceType PriceType;

  private int _shopId;
  #endregion

  public void SetData(ShopData shopData) {
    _shopId = shopData.ID;
    ItemData itemData = GameMgr.DataMgr.ItemDataMgr.GetData(shopData.ItemId);
    ItemName.SetText(RBUtil.GetItemNameId(itemData));
    // A positive amount shows as "x5"; otherwise the localized description id is used.
    if(0 < shopData.Amount) {
      ItemDescription.Text.text = ("x" + shopData.Amount);
    } else {
      ItemDescription.SetText(shopData.DescriptionId);
    }
    PriceType = shopData.PriceType;

    // Cash prices show neither currency icon.
    GoldIcon.enabled = (PriceType == PriceType.Gold);
    JewelIcon.enabled = (PriceType == PriceType.Jewel);

    switch(PriceType) {
      case PriceType.Cash:
        // The cash price string comes from the platform store, looked up by the encoded stock id
        // rather than by shopData.Price.
        ItemPrice.Text.text = Persistent.PaymentMgr.PlatformPaymentMgr.GetPrice
        (CryptMgr.Encode(shopData.GetStockId()));
        ItemPrice.Text.color = CashColor;
        break;
      case PriceType.Jewel:
        ItemPrice.Text.text = shopData.Price.ToString();
        ItemPrice.Text.color = JewelColor;
        break;      
      case PriceType.Gold:
        ItemPrice.Text.text = shopData.Price.ToString();
        ItemPrice.Text.color = GoldColor;
        break;
      // Any other price type leaves the price text as it was.
      default:
        break;
    }
    // A null icon keeps the texture already shown.
    ThumbnailIcon.texture = RBUtil.CreateItemIcon(itemData) ?? ThumbnailIcon.texture;
    RectTransform.localScale = Vector3.one;
  }

  public void BuyRequestItem() {
    // Returns the button's animator to its "Normal" state before the confirmation popup appears.
    Button.animator.SetTrigger("Normal");
    // The first part reads like "[Name x5]", built from the displayed name and description texts.
    StringBuilder northBuilder = new StringBuilder();
    northBuilder.Append("[");
    northBuilder.Append(ItemName.Text.text);
    northBuilder.Append(" ");
    northBuilder.Append(ItemDescription.Text.text);
    northBuilder.Append("]");

    StringBuilder centerBuilder = new StringBuilder();
    centerBuilder.Append("[");

    // Gold and jewel prices read like "[Gold x120] " using the localized currency name, while cash
    // shows the store price string alone.
    switch(PriceType) {
      case PriceType.Gold:
        centerBuilder.Append(TextLoader.GetText("Item_Gold"));
        centerBuilder.Append(" x");
        centerBuilder.Append(ItemPrice.Text.text);
        break;
      case PriceType.Jewel:
        centerBuilder.Append(TextLoader.GetText("Item_Jewel"));
        centerBuilder.Append(" x");
        centerBuilder.Append(ItemPrice.Text.text);
        break;
      default:
        centerBuilder.Append(ItemPrice.Text.text);
        break;
    }
    centerBuilder.Append("] ");

    // The "UI_BuyConfirm" text receives the item part as {0} and the price part as {1}.
    string content = string.Format(TextLoader.GetText("UI_BuyConfirm"), northBuilder, centerBuilder);
    StartCoroutine(GeneralPopup.Popup(new GeneralPopupConstructor {
      Type = GeneralPopup.GeneralPopupType.Select,
      Property = BasePopup.PopupProperty.CanNotCancel,
      Title = TextLoader.GetText("UI_Information"),
      Content = content,
      OnOk = () => Common.PaymentMgr.Request(_shopId),
      Align = TextAnchor.MiddleCenter
    }));
  }

  public void BuyRequest() {
    // The unsaved-data notice's OK still calls BuyRequestItem, so the notice precedes the purchase
    // but does not block it.
    if(!GameMgr.AccountMgr.IsDataSaved()) {
      StartCoroutine(GeneralPopup.Popup(new GeneralPopupConstructor {
        Type = GeneralPopup.GeneralPopupType.Info,
        Property = BasePopup.PopupProperty.CanNotCancel,
        Title = TextLoader.GetText("UI_Information"),
        Content = TextLoader.GetText("UI_NeedDataLink"),
        OnOk = BuyRequestItem,
        Align = TextAnchor.MiddleCenter
      }));
    } else {
      BuyRequestItem();
    }
  }
}
}
