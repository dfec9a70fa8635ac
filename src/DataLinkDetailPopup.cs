/*
 * Shows whether the player's data is linked and lets them save or load it. Init reads the saved
 * state from AccountMgr. Save and Load each ask for confirmation, show the network loading
 * indicator, and call AccountMgr with success and failure callbacks that stop the indicator and
 * show the matching result popup. SetState recolours the panel and swaps the linked and not-linked
 * images and the label key.
 */
using System;
using Common;
using RB;
using UnityEngine;
using UnityEngine.UI;

public class DataLinkDetailPopup : BasePopup
{
    /// <summary>
    /// Values index DataLinkColors: NotLinked is 0 and Linked is 1, so the color array needs at
    /// least two entries.
    /// </summary>
    public enum State
    {
        NotLinked,
        Linked,
    }

    public Button SaveButton;
    public Button LoadButton;
    public Image StateBackground;
    public LocalizeText StateText;

    public GameObject LinkedImage;
    public GameObject NotLinkedImage;

    public Image RootBackground;
    public Color[] DataLinkColors;

    public void Init()
    {
        if (GameMgr.AccountMgr.IsDataSaved())
            SetState(State.Linked);
        else
            SetState(State.NotLinked);
    }

    public void OnCancel()
    {
        PopDown();
    }

    public void OnOpen()
    {
        PopUp();
    }

    public void OnSave()
    {
        StartCoroutine(GeneralPopup.Popup(new GeneralPopupConstructor
        {
            Type = GeneralPopup.GeneralPopupType.Info,
            Title = TextLoader.GetText("UI_Information"),
            Content = TextLoader.GetText("UI_SaveDataConfirm"),
            OnOk = delegate
            {
                Persistent.LoadingMgr.StartNetworkLoading();

                // The catch covers exceptions thrown synchronously by SaveData, while the failure
                // callback covers failures reported later. Both paths stop the loading indicator
                // and show the failure popup.
                try
                {
                    GameMgr.AccountMgr.SaveData(
                        delegate
                        {
                            SetState(State.Linked);
                            Persistent.LoadingMgr.StopNetworkLoading();
                            GameMgr.AccountMgr.SaveDataSuccessPopup();
                        },
                        delegate
                        {
                            Persistent.LoadingMgr.StopNetworkLoading();
                            GameMgr.AccountMgr.SaveDataFailedPopup();
                        });
                }
                catch (Exception)
                {
                    Persistent.LoadingMgr.StopNetworkLoading();
                    GameMgr.AccountMgr.SaveDataFailedPopup();
                }
            },
        }));
    }

    public void OnLoad()
    {
        StartCoroutine(GeneralPopup.Popup(new GeneralPopupConstructor
        {
            Type = GeneralPopup.GeneralPopupType.Info,
            Title = TextLoader.GetText("UI_Information"),
            Content = TextLoader.GetText("UI_LoadDataConfirm"),
            OnOk = delegate
            {
                Persistent.LoadingMgr.StartNetworkLoading();
                try
                {
                    // The string passed to the success callback is ignored. Success marks the
                    // panel linked before the success-and-quit popup.
                    GameMgr.AccountMgr.LoadData(
                        delegate (string notUsed)
                        {
                            SetState(State.Linked);
                            Persistent.LoadingMgr.StopNetworkLoading();
                            GameMgr.AccountMgr.LoadDataSuccessAndQuitPopup();
                        },
                        delegate
                        {
                            Persistent.LoadingMgr.StopNetworkLoading();
                            GameMgr.AccountMgr.LoadDataFailedPopup();
                        });
                }
                catch (Exception)
                {
                    Persistent.LoadingMgr.StopNetworkLoading();
                    GameMgr.AccountMgr.LoadDataFailedPopup();
                }
            },
        }));
    }

    private void SetState(State state)
    {
        StateBackground.color = DataLinkColors[(int) state];
        RootBackground.color = DataLinkColors[(int) state];

        LinkedImage.SetActive(state == State.Linked);
        NotLinkedImage.SetActive(state == State.NotLinked);

        StateText.TextKey = state == State.Linked ? "UI_Linked" : "UI_NotLinked";
        StateText.Reset();
    }
}
