/*
 * Base for a platform payment manager: subclasses supply the store-specific purchase request,
 * success and failure handling, and receipt parsing, while the base class builds a price table.
 * RequestStockList feeds straight into ResponsePriceData. ResponsePriceData reads every
 * real-payment shop entry, decodes its price and stores a currency string per stock ID in
 * PriceData, then raises IsInitialized. GetPrice reads that table, so a price shows a loading text
 * until ResponsePriceData has run.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Common
{
    /**
    * @class PlatformPaymentMgr
    * @brief PlatformPaymentMgrの抽象クラス
    */
    public abstract class PlatformPaymentMgr
    {
        /// <summary>
        /// Stays false until ResponsePriceData finishes filling PriceData; nothing in the base
        /// class resets it.
        /// </summary>
        public bool IsInitialized = false;
        /**
        * @brief PlatformPaymentMgrを初期化する抽象メソッド
        */
        public abstract void Init();
        /**
        * @brief 在庫IDリクエスト抽象メソッド
        */
        public abstract void Request(string stockId, string saleType, string token);
        /**
        * @brief 購入成功レスポンス抽象メソッド
        */
        public abstract void ResponseSuccess(string param);
        /**
        * @brief 購入失敗レスポンス抽象メソッド
        */
        public abstract void ResponseFailed(string param);
        /**
        * @brief 購入の文字列の整形抽象メソッド
        */
        protected abstract string SplitItems(string form, string normalized);
        /**
        * @brief 注文IDの取得抽象メソッド
        */
        protected abstract string GetOrderIdFromReceipt(string receipt);
        /// <summary>
        /// Maps stock ID to a display string in the current culture's currency format, so a decoded
        /// 1.5 becomes "$1.50" under en-US.
        /// </summary>
        public Dictionary<int, string> PriceData = new Dictionary<int, string>();

        protected PlatformPaymentMgr() { }

        /**
        * @brief 在庫情報リクエスト
        */
        public virtual void RequestStockList()
        {
            // The base ResponsePriceData ignores this argument; prices come from local shop data,
            // so the table is built synchronously here.
            ResponsePriceData("do not use parameter");
        }

        /**
        * @brief 在庫情報レスポンス
        */
        public virtual void ResponsePriceData(string json)
        {
            Dictionary<int, DataClass.ShopData> shopData = GameMgr.DataMgr.ShopDataMgr.GetWholeDatas();
            Dictionary<int, DataClass.ShopData>.Enumerator sd = shopData.GetEnumerator();
            while (sd.MoveNext())
            {
                DataClass.ShopData data = sd.Current.Value;
                // Only real-money entries get a price string; other price types are left out, and
                // GetPrice shows the loading text for them.
                if (data.PriceType == DataClass.ShopData.PriceTypeEnum.RealPayment)
                {
                    float price = CryptMgr.Decode(data.Price);
                    // Add throws on a stock ID already present, so the table must be built once
                    // per instance and stock IDs must be unique among real-payment entries.
                    PriceData.Add(data.GetStockId(), price.ToString("C"));
                }
            }
            IsInitialized = true;
        }

        /**
        * @brief 価格文字列を取得
        */
        public string GetPrice(int stockId)
        {
            // A miss means either the table is not built yet or the stock ID is not a real-payment
            // item; both cases return the same loading text.
            if (PriceData.ContainsKey(stockId))
            {
                return PriceData[stockId];
            }
            return TextLoader.GetText("UI_NowLoading");
        }

        /**
        * @brief レシート情報レスポンス
        */
        public void ResponseReceipt(string param)
        {
        }

        /**
        * @brief プラットフォーム情報を取得
        */
        private string GetBuyer()
        {
            string value = Persistent.GamePlatformMgr.GetUserName();
            return !string.IsNullOrEmpty(value) ? value : "unknown";
        }

        /**
        * @brief プラットフォーム情報を返す
        */
        private string GetSubject(string buyer)
        {
            string platformName = "unknown";
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                platformName = "ios";
            }
            else if (Application.platform == RuntimePlatform.Android)
            {
                platformName = "android";
            }
            else if (Application.platform == RuntimePlatform.WindowsEditor)
            {
                platformName = "editor";
            }

            return string.Format("[Receipt] {0}_rb_{1} : {2}", platformName, Persistent.AppVersionMgr.GetVersionString(), buyer);
        }

        /**
        * @brief 購入レシートを変換する
        */
        private string ConvertReceiptForm(string receipt)
        {
            if (receipt == null)
            {
                return null;
            }

            string result = receipt.Trim(new[] { '{', '}' });
            result = result.Replace("\"", string.Empty);
            result = result.Replace(" ",  string.Empty);
            result = result.Replace("\t", string.Empty);
            result = result.Replace("\r\n", string.Empty);
            result = result.Replace("\n", string.Empty);
            return SplitItems("[Receipt Information]\r\n", result);
        }
    }
}
