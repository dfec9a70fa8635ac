/*
 * Holds the platform payment handler and forwards store callbacks, each carrying a string, to it.
 * The network spinner is stopped once a purchase ends in success, an already-owned item or a
 * cancel.
 */
using System;
using DataClass;
using UnityEngine;

namespace Common
{
    public class PaymentMgr : MonoBehaviour
    {
        // Store price type; real money is the same value as DataClass.PriceType.Cash.
        public enum PriceType { DollarWithWorkingCurrency = DataClass.PriceType.Cash }

        public static Action<int> Request = null;    // 구입 요청
        public static Action<int> OnResponseSuccess = null; // 구매 성공

        public PlatformPaymentMgr PlatformPaymentMgr;

        /// <summary>
        /// Ils 실행 시 필요한 변수 및 함수 초기화를 한다.
        /// </summary>
        public void Init()
        {
            // Must run before any other method here, since it creates the Android handler they all
            // use.
            this.PlatformPaymentMgr = new AndroidPaymentMgr();
            this.PlatformPaymentMgr.Init();
        }
        
        public void RequestStockList()
        {
            // Asks for the stock list only while the handler reports it is not yet initialized.
            if (!this.PlatformPaymentMgr.IsInitialized)
                this.PlatformPaymentMgr.RequestStockList();
        }

        public void ResponsePriceData(string json)
        {
            this.PlatformPaymentMgr.ResponsePriceData(json);
        }

        public void ResponseSuccess(string param)
        {
            this.PlatformPaymentMgr.ResponseSuccess(param);

            Persistent.LoadingMgr.StopNetworkLoading();
        }

        public void ResponseAlreadyHas(string token)
        {
            if (null != OnResponseSuccess)
            {
            }

            Persistent.LoadingMgr.StopNetworkLoading();
        }

        public void ResponseFailed(string param)
        {
            // A failure is forwarded but leaves the network spinner as it is.
            this.PlatformPaymentMgr.ResponseFailed(param);
        }

        public void ResponseCanceled(string param)
        {
            Persistent.LoadingMgr.StopNetworkLoading();
        }

        public void ResponseReceipt(string param)
        {
            this.PlatformPaymentMgr.ResponseReceipt(param);
        }
    }
}
