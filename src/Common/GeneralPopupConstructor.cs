using System;
using UnityEngine;

namespace Common
{
    /// <summary>
    /// What GeneralPopup shows: its button row type, its property, title, content and content
    /// alignment, and the callbacks run when it is closed with OK or Cancel.
    /// </summary>
    public class GeneralPopupConstructor
    {
        public GeneralPopup.GeneralPopupType Type;
        public BasePopup.PopupProperty Property;
        public string Title;
        public string Content;
        // Most messages are body text; the callers that want it centred ask for MiddleCenter.
        public TextAnchor Align = TextAnchor.UpperLeft;
        public Action OnOk;
        public Action OnCancel;
    }
}
