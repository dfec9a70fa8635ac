/*
 * Configures a buy button for a gacha box: Init fills the name, currency label and price from the
 * box data and wires the click handler.
 */
using DataClass;
using RB;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class GachaBuyButton : MonoBehaviour
{
    public Button Button;
    public Text BuyName;
    public Text BuyAmount;
    public Text BuyPrice;
    public RawImage GachaBoxImage;

    private void Awake()
    {
        Button = GetComponent<Button>();
    }

    public void Init(UnityEngine.Events.UnityAction onBuy,
                     int gachaBoxId, int buyValue)
    {
        GachaBoxData data = GameMgr.DataMgr.GachaBoxDataMgr.GetData(gachaBoxId);

        BuyName.text = Common.TextLoader.GetText(data.NameId);
        BuyAmount.text = Common.TextLoader.GetText("Item_Jewel");
        BuyPrice.text = "x" + buyValue;
        // Old listeners are removed first so repeated Init calls do not stack handlers; the price
        // shows as, e.g., "x30".
        Button.onClick.RemoveAllListeners();
        Button.onClick.AddListener(onBuy);
    }
}
