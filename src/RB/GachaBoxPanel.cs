/*
 * Shows a gacha box icon and its count, marking the stretch canvas dirty after each count change.
 */
using DataClass;
using RB;
using UnityEngine;
using UnityEngine.UI;

namespace RB
{
public class GachaBoxPanel : MonoBehaviour
{
    public RawImage IconImage;
    public Text Amount;

    public StretchCanvas StretchCanvas;

    public void SetData(int gachaBoxId, int amount)
    {
        // If no icon is created, the current texture is kept.
        IconImage.texture = RBUtil.CreateGachaBoxIcon(gachaBoxId) ?? IconImage.texture;
        UpdateData(amount);
    }

    public void UpdateData(int amount)
    {
        Amount.text = amount.ToString();
        StretchCanvas.SetDirty();
    }
}
} // namespace RB
