/*
 * Popup that opens, closes and passes a chosen country code to OptionMgr.
 */
using UnityEngine;

namespace RB
{
public class LanguagePopup : BasePopup
{
    public void OnCancel()
    {
        PopDown();
    }

    public void OnOpen()
    {
        PopUp();
    }

    public void OnCountryCode(string countryCode)
    {
        OptionMgr.SetCountryCode(countryCode);
    }
}
} // namespace RB
