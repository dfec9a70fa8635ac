/*
 * Shows one shared message popup, reached through Persistent.Instance.GeneralPopup, and lets a
 * coroutine wait until it is dismissed. Popup runs Init. Init first closes any popup still showing
 * and waits for IsPopDown. It then pops up, shows the Info or Select button row and the input
 * field according to the type flags, fills title and content, and asks the description canvas and
 * panel aligner to resize. OnOk and OnCancel give the chosen callback to PopupEventHandler as its
 * pop-down middle listener before closing, so the callback runs partway through the close rather
 * than at the press.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Common
{
    public class GeneralPopup : BasePopup
    {
        /// <summary>
        /// Flags, so types combine; Select | InputField shows a text field together with the select
        /// buttons.
        /// </summary>
        [Flags]
        public enum GeneralPopupType
        {
            Info = 1 << 0,
            Select = 1 << 1,
            InputField = 1 << 2
        }

        public GeneralPopupType CurrentType;
        public LocalizeText Title;
        public LocalizeText Content;
        public InputField InputField;
        public Text PlaceHolder;
        public GameObject InfoRoot;
        public GameObject SelectRoot;
        public PanelAligner PanelAligner;
        public StretchCanvas DescriptionCanvas;
        public Action OnSelectOk;
        public Action OnSelectCancel;

        /// <summary>
        /// Callers yield on this to block until the popup has fully gone down; the loop polls
        /// IsPopDown once per frame.
        /// </summary>
        public static IEnumerator Popup(GeneralPopupConstructor constructor)
        {
            yield return Persistent.Instance.GeneralPopup.Init(constructor);
            while (!Persistent.Instance.GeneralPopup.PopupEventHandler.IsPopDown)
            {
                yield return null;
            }
        }

        IEnumerator Init(GeneralPopupConstructor constructor)
        {
            // A popup that is already showing is closed first, and setup waits until it has
            // finished going down so its close does not overlap the new content.
            if (!PopupEventHandler.IsPopDown)
            {
                Close();
                while (!PopupEventHandler.IsPopDown)
                {
                    yield return null;
                }
            }

            PopUp();
            SetType(constructor.Type);
            SetProperty(constructor.Property);

            Title.Text.text = constructor.Title;
            Content.Text.text = constructor.Content;
            Content.Text.alignment = constructor.Align;

            OnSelectOk = constructor.OnOk;
            OnSelectCancel = constructor.OnCancel;

            // Drops any callback left by a previous Ok or Cancel; only a button press on this
            // popup sets a new one.
            PopupEventHandler.OnPopdownMiddleListener = null;

            DescriptionCanvas.SetDirty();
            PanelAligner.SetDirty();
        }

        /// <summary>
        /// True only when every bit of bitFlag is set: with CurrentType = Select | InputField,
        /// HasType(InputField) is true and HasType(Info) is false.
        /// </summary>
        public bool HasType(GeneralPopupType bitFlag)
        {
            return (CurrentType & bitFlag) == bitFlag;
        }

        void SetType(GeneralPopupType type)
        {
            CurrentType = type;

            if (HasType(GeneralPopupType.Info))
            {
                InfoRoot.SetActive(true);
                SelectRoot.SetActive(false);
            }
            // Checked after Info, so a type that carries both Info and Select ends up showing only
            // the select row.
            if (HasType(GeneralPopupType.Select))
            {
                InfoRoot.SetActive(false);
                SelectRoot.SetActive(true);
            }
            InputField.gameObject.SetActive(HasType(GeneralPopupType.InputField));
            InputField.enabled = HasType(GeneralPopupType.InputField);
        }

        public void Close()
        {
            PopDown();
        }

        /// <summary>
        /// The callback is not invoked here; PopupEventHandler runs it when the pop-down reaches
        /// its middle stage.
        /// </summary>
        public void OnOk()
        {
            if (OnSelectOk != null)
            {
                PopupEventHandler.OnPopdownMiddleListener = OnSelectOk;
            }

            Close();
            Persistent.SoundMgr.Play2D("UI_Touch");
        }

        public void OnCancel()
        {
            if (OnSelectCancel != null)
            {
                PopupEventHandler.OnPopdownMiddleListener = OnSelectCancel;
            }

            Close();
            Persistent.SoundMgr.Play2D("UI_Touch");
        }

        public void SetInputField(string placeHolder)
        {
            PlaceHolder.text = placeHolder;
            PlaceHolder.cachedTextGenerator.Invalidate();
            Vector2 size = InputField.GetComponent<RectTransform>().sizeDelta;
            // Width grows with the character limit: a limit of 10 at font size 24 gives 10 * 26 =
            // 260, and the height is kept.
            size.x = InputField.characterLimit * (InputField.textComponent.fontSize + 2);
            Persistent.Instance.GeneralPopup.InputField.GetComponent<RectTransform>().sizeDelta = new Vector2(size.x, size.y);
        }
    }
}
