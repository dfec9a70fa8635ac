using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of every popup. PopUp shows it and PopDown hides it, raising the stages of its
/// PopupEventHandler as a popup animation would: OnPopupStart, then OnPopupFinish a frame later;
/// OnPopdownStart, OnPopdownMiddle a frame later and OnPopdownFinish a frame after that, when the
/// popup is hidden. IsPopDown is true while the popup is hidden (also before its first PopUp) and
/// false from PopUp until its pop-down has finished. Open popups are stacked; Peek gives the top one.
/// A hidden popup stays active (its owner may start coroutines on it before PopUp) and is kept out of
/// sight and out of reach by its CanvasGroup, as a closed popup animation would keep it.
/// Subclasses declare their own Awake, Init, Close, Open, OnOpen, OnCancel, Reset and State, so
/// this class uses none of those names.
/// </summary>
public class BasePopup : MonoBehaviour
{
    [Flags]
    public enum PopupProperty
    {
        None = 0,
        CanNotCancel = 1 << 0,
    }

    public enum PopupState
    {
        Idle,
        PoppingUp,
        PoppingDown,
    }

    [Header("BasePopup")]
    // The popup's content panel.
    public Transform Context;
    // Keeps the popup's shade covering its target rect.
    public FitRectTransform FitShadeBackground;

    private static readonly List<BasePopup> _openPopups = new List<BasePopup>();

    private PopupEventHandler _popupEventHandler;
    private PopupProperty _popupProperty;
    private PopupState _popupState;
    private bool _isShown;
    // Counts PopUp and PopDown calls, so a stage left from an earlier call stops.
    private int _stageCount;

    /// <summary>
    /// The handler on the popup's own object (added when missing). It reports a popup that was
    /// never opened as popped down.
    /// </summary>
    public PopupEventHandler PopupEventHandler
    {
        get
        {
            if (_popupEventHandler == null)
            {
                _popupEventHandler = GetComponent<PopupEventHandler>();
                if (_popupEventHandler == null)
                {
                    _popupEventHandler = gameObject.AddComponent<PopupEventHandler>();
                }
                _popupEventHandler.IsPopDown = !_isShown;
            }
            return _popupEventHandler;
        }
    }

    /// <summary>
    /// The top-most open popup, or null when none is open.
    /// </summary>
    public static BasePopup Peek()
    {
        // Popups destroyed with their scene leave the stack.
        _openPopups.RemoveAll(popup => popup == null);
        return _openPopups.Count > 0 ? _openPopups[_openPopups.Count - 1] : null;
    }

    /// <summary>
    /// Shows the popup on top of the others. With isPopup false (or under an inactive parent) it
    /// is shown at once, without the pop-up animation frame.
    /// </summary>
    public void PopUp(bool isPopup = true)
    {
        var handler = PopupEventHandler;

        _isShown = true;
        handler.IsPopDown = false;
        _openPopups.Remove(this);
        _openPopups.Add(this);
        gameObject.SetActive(true);
        SetVisible(true);

        _popupState = PopupState.PoppingUp;
        int stage = ++_stageCount;
        handler.OnPopupStart();

        if (isPopup && gameObject.activeInHierarchy)
        {
            StartCoroutine(FinishPopUp(stage));
        }
        else
        {
            EndPopUp();
        }
    }

    /// <summary>
    /// Hides the popup. A popup that is hidden or already going down is left alone.
    /// </summary>
    public void PopDown()
    {
        var handler = PopupEventHandler;

        if (!_isShown || _popupState == PopupState.PoppingDown)
        {
            return;
        }

        _popupState = PopupState.PoppingDown;
        int stage = ++_stageCount;
        handler.OnPopdownStart();

        if (gameObject.activeInHierarchy)
        {
            StartCoroutine(FinishPopDown(stage));
        }
        else
        {
            handler.OnPopdownMiddle();
            if (stage == _stageCount)
            {
                EndPopDown();
            }
        }
    }

    /// <summary>
    /// Idle when no pop-up or pop-down is running.
    /// </summary>
    public PopupState GetState()
    {
        return _popupState;
    }

    /// <summary>
    /// Replaces the popup's properties.
    /// </summary>
    public void SetProperty(PopupProperty property)
    {
        _popupProperty = property;
    }

    public bool HasProperty(PopupProperty property)
    {
        return (_popupProperty & property) == property;
    }

    /// <summary>
    /// Puts a popup loaded at run time under the canvas, drawn in the given sorting order.
    /// </summary>
    public void InitToCanvas(Canvas canvas, int order)
    {
        transform.SetParent(canvas.transform, false);

        var popupCanvas = GetComponent<Canvas>();
        if (popupCanvas == null)
        {
            popupCanvas = gameObject.AddComponent<Canvas>();
        }
        popupCanvas.overrideSorting = true;
        popupCanvas.sortingOrder = order;
    }

    private IEnumerator FinishPopUp(int stage)
    {
        yield return null;

        // A PopDown in the meantime has taken over.
        if (stage == _stageCount)
        {
            EndPopUp();
        }
    }

    private void EndPopUp()
    {
        _popupState = PopupState.Idle;
        PopupEventHandler.OnPopupFinish();
    }

    private IEnumerator FinishPopDown(int stage)
    {
        yield return null;

        // A PopUp in the meantime has taken over.
        if (stage != _stageCount)
        {
            yield break;
        }
        PopupEventHandler.OnPopdownMiddle();

        yield return null;

        if (stage == _stageCount)
        {
            EndPopDown();
        }
    }

    private void EndPopDown()
    {
        _isShown = false;
        _popupState = PopupState.Idle;
        _openPopups.Remove(this);
        SetVisible(false);
        PopupEventHandler.IsPopDown = true;
        PopupEventHandler.OnPopdownFinish();
    }

    /// <summary>
    /// A popup switched on without PopUp stays hidden.
    /// </summary>
    private void OnEnable()
    {
        if (!_isShown)
        {
            SetVisible(false);
        }
    }

    private void SetVisible(bool visible)
    {
        var canvasGroup = GetComponent<CanvasGroup>();
        if (canvasGroup == null)
        {
            canvasGroup = gameObject.AddComponent<CanvasGroup>();
        }
        canvasGroup.alpha = visible ? 1f : 0f;
        canvasGroup.interactable = visible;
        canvasGroup.blocksRaycasts = visible;
    }
}
