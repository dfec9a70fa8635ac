/*
 * Count label whose stretch canvas is marked dirty whenever it is enabled or its text changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemCountPanel : MonoBehaviour
{
    public StretchCanvas Canvas;
    public Text Text;

    private void OnEnable()
    {
        Canvas.SetDirty();
    }

    public void UpdateUI(string text)
    {
        Text.text = text;
        Canvas.SetDirty();
    }
}
