/*
 * Grants rewards one at a time. Results are queued, and a single coroutine on Persistent.Instance
 * drains the queue: for each entry it fills the reward popup, adds the item to the account and
 * waits until the popup closes. It saves the account once the queue is empty. Awake routes
 * successful payments to RewardItem, which turns a shop entry into a queued reward. RandomReward
 * picks a reward set by type and reason, draws a weighted reward id and rolls its amount.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using Common;

using Random = UnityEngine.Random;

namespace RB
{
    public class RewardMgr : MonoBehaviour
    {
        public RewardPopup RewardPopup;
        #region Field
        /// <summary>
        /// Static, so every instance and every caller feeds the same queue.
        /// </summary>
        public static Queue<DataClass.RewardResult> RewardResults = new Queue<DataClass.RewardResult>();
        /// <summary>
        /// Non-null while the queue is being drained; it is what stops ProcessReward from starting
        /// a second drain.
        /// </summary>
        private static Coroutine _rewardQueue = null;

        public static Action<int> OnRewarded;
        #endregion Field

        #region Method
        void Awake()
        {
            // Assignment replaces any handler already installed on PaymentMgr.
            PaymentMgr.OnResponseSuccess = RewardItem;
        }

        public void Init()
        {
            if (RewardPopup != null)
            {
                RewardPopup.gameObject.SetActive(true);
            }
        }

        // 보상 : 아이템 & 재화 (보상 시 해당 아이템의 Amount가 +됩니다.)
        // ex) AddReward(new RewardResult{ ItemId = 11345, Amount = 500, DescriptionId = 712});
        public void AddReward(DataClass.RewardResult rewardResult)
        {
            RewardResults.Enqueue(rewardResult);
        }

        // 보상을 한 아이템씩 코루틴을 이용해서 보여줍니다. (팝업이 닫힐 때까지 다음 코루틴으로 넘어가지 않습니다.)
        public void ProcessReward()
        {
            if (null == _rewardQueue)
            {
                // The coroutine's lifetime is tied to Persistent.Instance, not to this component.
                _rewardQueue = Persistent.Instance.StartCoroutine(QueuedPopupProcess());
            }
        }

        public bool IsRewardDone
        {
            get
            {
                return (null == _rewardQueue);
            }
        }

        public bool IsExistReward
        {
            get
            {
                return (0 < RewardResults.Count);
            }
        }

        public GameObject GetRewardObject(int itemId)
        {
            DataClass.ItemData itemData = GameMgr.DataMgr.ItemDataMgr.GetData(itemId);
            int objectId = RBUtil.GetItemObjectId(itemData);
            return RBUtil.CreateObject(objectId);
        }

        public string GetRewardName(int itemId)
        {
            DataClass.ItemData itemData = GameMgr.DataMgr.ItemDataMgr.GetData(itemId);
            return TextLoader.GetText(RBUtil.GetItemNameId(itemData));
        }

        // 코루틴 처리 되는 보상 처리 팝업에서 팝업이 PopDown()이 되기 전까지 다음 코루틴이 처리 되지 않습니다.
        // 아이템 연출 후에 다음 아이템의 수량을 변경하고 싶다면 RewardMgr.RewardResults를 이용해 주세요.
        // RewardMgr.RewardResults는 아이템의 ItemId와 보상 수를 담은 RewardResult가 담겨 있으며, 첫 번째 아이템 수여 이후의 아이템들을 변경하실 수 있습니다.
        // 첫 번째 아이템의 경우 이를 변경해도 실제로 들어지는 값에는 영향을 끼치지 않습니다. AccountMgr의 인벤토리에 들어지는 시점에서 바꿔주셔야 합니다.
        private System.Collections.IEnumerator QueuedPopupProcess()
        {
            while (0 < RewardResults.Count)
            {
                DataClass.RewardResult rewardData = RewardResults.Dequeue();

                DataClass.ItemData itemData = GameMgr.DataMgr.ItemDataMgr.GetData(rewardData.ItemId);

                RewardPopup.Init(rewardData);
                // The item is credited as soon as the popup is filled, before the player closes
                // it.
                GameMgr.AccountMgr.AddItem(itemData, rewardData.Amount);

                Persistent.SoundMgr.Play2D("FX_Reward");
                // One frame passes before IsPopDown is polled.
                yield return null;
                // PopDown을 하지 않으면 다음 보상이 지급되지 않습니다.
                while (!RewardPopup.PopupEventHandler.IsPopDown)
                {
                    yield return null;
                }
            }
            // The loop checks Count again, so entries added while a popup is open are drained in
            // the same run before this single save.
            GameMgr.AccountMgr.SaveLocalAccountData();

            // Clearing this lets the next ProcessReward start a new drain.
            _rewardQueue = null;
        }

        public static void RewardItem(int shopId)
        {
            DataClass.ShopData shopData = GameMgr.DataMgr.ShopDataMgr.GetData(shopId);

            // An unknown shop id grants nothing, but OnRewarded is still invoked below.
            if (shopData.ID != 0)
            {

                GameMgr.RewardMgr.AddReward(new DataClass.RewardResult
                {
                    ItemId = shopData.ItemId,
                    Amount = shopData.Amount,
                    DescriptionId = GameMgr.DataMgr.TextDataMgr.GetData("UI_BuyComplete").ID
                });

                // If a drain is already running this does nothing, and the running loop picks up
                // the new entry.
                GameMgr.RewardMgr.ProcessReward();

                DataClass.ItemData itemData = GameMgr.DataMgr.ItemDataMgr.GetData(shopData.ItemId);

                AnalyticsMgr.LogEvent("Payment", "Buy", TextLoader.GetText(RBUtil.GetItemNameId(itemData)), shopData.Amount);
            }

            if (null != OnRewarded)
            {
                OnRewarded(shopId);
            }
        }

        public static DataClass.RewardResult RandomReward(string rewardType, string reason)
        {
            IEnumerable<KeyValuePair<int, DataClass.RewardSetData>> RewardSet = GameMgr.DataMgr.RewardSetDataMgr.GetWholeDatas();
            // Type and Reason are stored encoded and compared after decoding; First throws if no
            // reward set matches.
            IEnumerable<KeyValuePair<int, DataClass.RewardSetData>> FilteredReward = System.Linq.Enumerable.Where(RewardSet, data => CryptMgr.Decode(data.Value.Type) == rewardType && CryptMgr.Decode(data.Value.Reason) == reason);
            DataClass.RewardSetData rewardSet = System.Linq.Enumerable.First(FilteredReward).Value;
            // The decoded data is a flat array of reward id and weight pairs.
            int rewardId = DrawLot(CryptMgr.Decode(rewardSet.Datas));

            return Reward(rewardId, CryptMgr.Decode(rewardSet.DescriptionId));
        }

        public static DataClass.RewardResult Reward(int rewardId, int descriptionId)
        {
            DataClass.RewardData rewardData = GameMgr.DataMgr.RewardDataMgr.GetData(rewardId);

            // verify Data
            if (null == rewardData.Amount || 0 == rewardData.Amount.Length)
            {
                throw new System.Exception("Reward: there is no amount data.");
            }

            int amount = 0;

            if (1 == rewardData.Amount.Length)
            {
                amount = rewardData.Amount[0];
            }
            else
            {
                // Integer Random.Range excludes the upper bound, so Amount [10, 20] gives 10 to
                // 19; entries past the second are ignored.
                amount = Random.Range(rewardData.Amount[0], rewardData.Amount[1]);
            }

            return new DataClass.RewardResult { ItemId = rewardData.ItemId, Amount = amount, DescriptionId = descriptionId };
        }
        #endregion Method

        /// <summary>
        /// Treats datas as id, weight pairs and builds running weight totals. Example: [7, 1, 9, 3]
        /// gives totals [1, 4]; a draw of 0 returns 7, and 1 to 3 return 9. A lone trailing id is
        /// ignored, and an empty array or a total of 0 returns -1.
        /// </summary>
        public static int DrawLot(int[] datas)
        {
            List<int> LotteryList = new List<int>();

            int Sum = 0;
            for (int i = 1; i < datas.Length; i += 2)
            {
                Sum += datas[i];
                LotteryList.Add(Sum);
            }

            int Drawn = Random.Range(0, Sum);

            for (int i = 0; i < LotteryList.Count; i++)
            {
                if (Drawn < LotteryList[i])
                {
                    if (i * 2 < datas.Length)
                    {
                        return datas[i * 2];
                    }
                    else
                    {
                        break;
                    }
                }
            }

            return -1;
        }
    }
}
