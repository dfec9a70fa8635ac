/*
 * Handles the Android side of in-app purchases. Purchase and price requests go through JNI calls
 * on the Unity player's current activity, and their results come back as JSON strings. A purchase
 * is confirmed by sending its payload and purchase data to the game server. Only when the server
 * returns a shop id is the item granted through PaymentMgr and the receipt passed on. For price
 * lookup, the stock ids of dollar-priced shop entries are decoded and sent to the store, and the
 * returned prices are stored under the re-encoded ids before the manager is marked initialized.
 */
using Common;
using DataClass;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;
using Debug = UnityEngine.Debug;

public class AndroidPaymentMgr : PlatformPaymentMgr
{
    private AndroidJavaClass _mainActivity;
    private AndroidJavaObject _mainActivityObject;

    #region Override Method

    /// <summary>
    /// Request and RequestStockList depend on _mainActivityObject being set here. Exceptions are
    /// swallowed, so where the Java classes are unavailable the object stays null. The default
    /// locale object is fetched and disposed without being kept.
    /// </summary>
    public override void Init()
    {
        try
        {
            using (var locale = new AndroidJavaClass("java.util.Locale"))
            {
                using (locale.CallStatic<AndroidJavaObject>("getDefault"))
                {
                }
            }
            _mainActivity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            _mainActivityObject = _mainActivity.GetStatic<AndroidJavaObject>("currentActivity");
        }
        catch (Exception e)
        {

        }
    }

    /// <summary>
    /// Calls the Java method "Request" on the activity with three strings; the purchase outcome is
    /// not returned by this call.
    /// </summary>
    public override void Request(string stockId, string saleType, string token)
    {
        _mainActivityObject.Call("Request", stockId, saleType, token);
    }

    /// <summary>
    /// If param does not parse to BillingData, nothing is sent to the server.
    /// </summary>
    public override void ResponseSuccess(string param)
    {
        var billingData = param.JsonTo<BillingData>();
        if (billingData != null)
        {
            Persistent.Instance.StartCoroutine(Persistent.ConnectionMgr.Request(
                new PaymentCompleteRequest {Platform = BRIVETIXUtil.GetPlatformName(), Uuid = GameMgr.AccountMgr.GetUuid(), Token = billingData.Payload, Receipt = billingData.PurchaseData },
                new ConnectionMgr.OnSuccess<PaymentCompleteResponse>(response =>
                 {
                     if (!string.IsNullOrEmpty(response.ShopId))
                     {
                         // int.Parse throws on a ShopId that is not numeric. The item is granted
                         // first, then the receipt is handled, and only then is the loading
                         // indicator stopped.
                         PaymentMgr.OnResponseSuccess(int.Parse(response.ShopId));
                         ResponseReceipt(billingData.PurchaseData);
                         Persistent.LoadingMgr.StopNetworkLoading();
                     }
                     else
                     {
                         // The server's error code is passed along, but ResponseFailed shows the
                         // same generic popup whatever argument it receives.
                         ResponseFailed(response.BaseErrorCode);
                     }
                 }),
                 new ConnectionMgr.OnFailed<PaymentCompleteResponse>(response =>
                 {
                     ResponseFailed(response.BaseErrorCode);
                 }
                 )
                 ));
        }
    }

    public override void ResponseFailed(string param)
    {
        Persistent.Instance.StartCoroutine(GeneralPopup.Popup(new GeneralPopupConstructor
        {
            Type = GeneralPopup.GeneralPopupType.Info,
            Title = TextLoader.GetText("UI_Information"),
            Content = TextLoader.GetText("UI_PaymentFailed")
        }));

        Persistent.LoadingMgr.StopNetworkLoading();
    }

    /// <summary>
    /// Example: with form "A\r\n" and normalized "a:1,b:2", the result is "A\r\n- a : 1\r\n- b :
    /// 2\r\n". Empty segments, such as one left by a trailing comma, are skipped.
    /// </summary>
    protected override string SplitItems(string form, string normalized)
    {
        var splitJSONs = normalized.Split(',');
        foreach (var pair in splitJSONs)
        {
            if (pair != string.Empty)
            {
                form += "- ";
                form += pair.Replace(":", " : ");
                form += "\r\n";
            }
        }

        return form;
    }

    /// <summary>
    /// Removes quotes, splits on commas and returns the text after the first "orderId:" found.
    /// Example: {"orderId":"abc","x":1} becomes "{orderId:abc" as its first segment, which yields
    /// "abc". Returns null when the label is absent.
    /// </summary>
    protected override string GetOrderIdFromReceipt(string receipt)
    {
        if (receipt == null)
        {
            return null;
        }

        string orderId = null;
        var splitJSONs = receipt.Replace("\"", string.Empty).Split(',');
        foreach (var pair in splitJSONs)
        {
            const string Label = "orderId:";
            var foundIdx = pair.IndexOf(Label);
            if (foundIdx >= 0)
            {
                var beginIdx = foundIdx + Label.Length;
                orderId = pair.Substring(beginIdx, (pair.Length - beginIdx));
                break;
            }
        }

        return orderId;
    }

    /// <summary>
    /// Only entries whose PriceType is DollarWithWorkingCurrency are sent. Their ids are decoded
    /// with CryptMgr.Decode, and Price is left empty for the store to fill. Nothing is sent when no
    /// entry qualifies.
    /// </summary>
    public override void RequestStockList()
    {
        var shop = GameMgr.DataMgr.ShopDataMgr.GetWholeDatas();
        var enumShop = shop.GetEnumerator();
        var priceList = new List<PriceData>();

        while (enumShop.MoveNext())
        {
            var data = enumShop.Current.Value;

            if ((PaymentMgr.PriceType)data.PriceType == PaymentMgr.PriceType.DollarWithWorkingCurrency)
            {
                var stockId = CryptMgr.Decode(data.GetStockId());

                priceList.Add(new PriceData
                {
                    StockId = stockId.ToString(),
                    Price = string.Empty
                });
            }
        }

        if (0 < priceList.Count)
        {
            var priceDatas = new PriceDatas();

            priceDatas.Datas = priceList.ToArray();

            try
            {
                _mainActivityObject.Call("RequestPriceData", priceDatas.ToJson());
            }
            catch (Exception)
            {
                throw;
            }
        }
        else
        {
        }
    }

    /// <summary>
    /// A null or empty Datas returns early and leaves IsInitialized unchanged. Each StockId must be
    /// integer text for int.Parse. It is re-encoded so the PriceData key takes the same encoded
    /// form the shop data holds.
    /// </summary>
    public override void ResponsePriceData(string json)
    {
        var priceDatas = json.JsonTo<PriceDatas>();

        if (priceDatas.Datas == null)
        {
            return;
        }

        if (priceDatas.Datas.Length == 0)
        {
            return;
        }

        for (int i = 0; i < priceDatas.Datas.Length; ++i)
        {
            var priceData = priceDatas.Datas[i];
            var encodedStockId = CryptMgr.Encode(int.Parse(priceData.StockId));

            PriceData.Add(encodedStockId, priceData.Price);
        }

        IsInitialized = true;
    }
    #endregion
}
