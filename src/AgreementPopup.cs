/*
 * Shows the terms agreement popup. The terms page opens in an in-app browser, and checkbox images
 * decide whether the agree button can be pressed. Agreeing stores a flag in player prefs, sets
 * IsAgreed and closes the popup.
 */
using System;

using UnityEngine;
using UnityEngine.UI;

using Common;
using RB;

public class AgreementPopup : BasePopup
{
    [Header("AgreementPopup")]
    public GameObject[] CheckedImages;
    public Button AgreeButton;

    public ScrollableTextPanel PolicyPanel;
    public ScrollableTextPanel PersonalPanel;

    public bool IsAgreed = false;

    public void Init()
    {
        InitToCanvas(Persistent.Instance.SceneUICanvas, 3);
    }


    public void OnTermsOfService()
    {
        InAppBrowser.DisplayOptions displayOptions = new InAppBrowser.DisplayOptions();
        displayOptions.displayURLAsPageTitle = false;
        displayOptions.pageTitle = "Sample Studio";
        InAppBrowser.OpenURL(TextLoader.GetText("UI_TermsURL"), displayOptions);

        // Refreshes the agree button from the current checkbox states; with no checkbox images at
        // all it becomes interactable.
        AgreeButton.interactable = CheckAllAgreed();
    }

    public void OnAgree()
    {
        // The prefs key is the enum member's name, so renaming Agreement changes which stored flag
        // is read.
        PlayerPrefsMgr.SetBool(AccountMgr.AccountPrefsType.Agreement.ToString(), true);
        IsAgreed = true;

        PopDown();
    }

    [Obsolete]
    public void OnCheck(int index)
    {
        // An out-of-range index toggles nothing but still refreshes the button.
        if (0 <= index && index < CheckedImages.Length)
        {
            CheckedImages[index].SetActive(!CheckedImages[index].activeSelf);
        }

        AgreeButton.interactable = CheckAllAgreed();
    }

    [Obsolete]
    private bool CheckAllAgreed()
    {
        int checkCounter = 0;

        for (int i = 0; i < CheckedImages.Length; ++i)
        {
            checkCounter += CheckedImages[i].activeSelf ? 1 : 0;
        }

        // Counts the active images; an empty array gives 0 == 0 and returns true.
        if (CheckedImages.Length == checkCounter)
        {
            return true;
        }

        return false;
    }
}
