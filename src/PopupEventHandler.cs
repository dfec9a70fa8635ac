/*
 * Passes each stage of a popup's show and hide to an optional listener, and tracks whether a
 * pop-up is in progress. Each public method runs its listener only if one is set. GeneralPopup
 * waits on IsPopDown and routes its Ok or Cancel callback through OnPopdownMiddleListener.
 */
using System;
using UnityEngine;

public class PopupEventHandler : MonoBehaviour
{
    public Action OnPopupStartListener;
    public Action OnPopupFinishListener;
    public Action OnPopdownStartListener;
    public Action OnPopdownMiddleListener;
    public Action OnPopdownFinishListener;

    public bool IsPopDown;
    public bool IsDuringPopUp;

    /// <summary>
    /// The popup sound plays before the listener runs.
    /// </summary>
    public void OnPopupStart()
    {
        IsDuringPopUp = true;
        Persistent.SoundMgr.Play2D("UI_Popup");

        if (OnPopupStartListener != null)
        {
            OnPopupStartListener();
        }
    }

    public void OnPopupFinish()
    {
        IsDuringPopUp = false;

        if (OnPopupFinishListener != null)
        {
            OnPopupFinishListener();
        }
    }

    public void OnPopdownStart()
    {
        if (OnPopdownStartListener != null)
        {
            OnPopdownStartListener();
        }
    }

    public void OnPopdownMiddle()
    {
        if (OnPopdownMiddleListener != null)
        {
            OnPopdownMiddleListener();
        }
    }

    public void OnPopdownFinish()
    {
        if (OnPopdownFinishListener != null)
        {
            OnPopdownFinishListener();
        }
    }
}
