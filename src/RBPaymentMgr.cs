/*
 * Handles purchase requests installed on PaymentMgr. Gold and Jewel prices are checked against the
 * account balance and deducted, the account is saved, and PaymentMgr.OnResponseSuccess is invoked,
 * which RewardMgr points at its reward grant. Cash prices start a server request for a token and
 * then hand over to the platform store. Too little currency shows a toast and stops.
 */
using UnityEngine;
using Common;
using RB;

public class RBPaymentMgr : MonoBehaviour
{
    private void Awake()
    {
        PaymentMgr.Request = Request;
    }

    #region PaymentMgr

    void Request(int shopId)
    {
        DataClass.ShopData shopData = GameMgr.DataMgr.ShopDataMgr.GetData(shopId);
        switch (shopData.PriceType)
        {
            case DataClass.PriceType.Gold:
                {
                    // A balance equal to the price is enough.
                    if (shopData.Price <= GameMgr.AccountMgr.GetGold())
                    {
                        GameMgr.AccountMgr.AddGold(-(int)shopData.Price);
                    }
                    else
                    {
                        // Returns before the save and the success handler, so nothing is deducted
                        // or granted.
                        Toaster.Toast("UI_NotEnough_Gold", 1.5f);
                        return;
                    }
                }
                break;
            case DataClass.PriceType.Jewel:
                {
                    if (shopData.Price <= GameMgr.AccountMgr.GetJewel())
                    {
                        GameMgr.AccountMgr.AddJewel(-(int)shopData.Price);
                    }
                    else
                    {
                        Toaster.Toast("UI_NotEnough_Jewel", 1.5f);
                        return;
                    }
                }
                break;
            case DataClass.PriceType.Cash:
                {
                    // Real money: the server issues a token and the platform store answers through
                    // PaymentMgr; nothing is granted here.
                    Persistent.LoadingMgr.StartNetworkLoading();
                    // On success the stock id, sale type and server token go to the platform
                    // store; on failure the error code goes to PaymentMgr.
                    StartCoroutine(Persistent.ConnectionMgr.Request<PaymentRequest, PaymentResponse>(
                        new PaymentRequest { Uuid = GameMgr.AccountMgr.GetUuid(), ShopId = shopId.ToString() },
                        response => Persistent.PaymentMgr.PlatformPaymentMgr.Request(shopData.GetStockId().ToString(), shopData.SaleType.ToString(), response.Token),
                        response => Persistent.PaymentMgr.ResponseFailed(response.BaseErrorCode)));
                }
                // Returning here skips both the local save and OnResponseSuccess below.
                return;
        }

        // Reached after a Gold or Jewel deduction, and also for any price type without a case
        // above, which then goes through with no charge.
        GameMgr.AccountMgr.SaveLocalAccountData();
        // With no handler installed, the deduction is saved but nothing is granted.
        if (null != PaymentMgr.OnResponseSuccess)
        {
            PaymentMgr.OnResponseSuccess(shopId);
        }
    }
    #endregion
}
