using System;
using UnityEngine;

namespace RB
{
    /// <summary>
    /// The on-screen direction pad. Its four buttons call OnDirection with their direction's name;
    /// each press sets Direction and raises OnInput. The plus or X layout follows OptionMgr.ActionPadFlag.
    /// </summary>
    public class ActionPad : MonoBehaviour
    {
        public DirectionType Direction;
        public Action OnInput;

        public GameObject PlusPad;
        public GameObject XPad;

        private void Start()
        {
            SetActionPadType();
        }

        /// <summary>
        /// Shows the layout the options chose: 0 the plus pad, 1 the X pad.
        /// </summary>
        public void SetActionPadType()
        {
            PlusPad.SetActive(OptionMgr.ActionPadFlag == (int)OptionMgr.PadType.PlusPad);
            XPad.SetActive(OptionMgr.ActionPadFlag == (int)OptionMgr.PadType.XPad);
        }

        /// <summary>
        /// A button press: direction is a DirectionType name such as "Forward".
        /// </summary>
        public void OnDirection(string direction)
        {
            Press((DirectionType)Enum.Parse(typeof(DirectionType), direction));
        }

        private void Press(DirectionType direction)
        {
            Direction = direction;
            if (OnInput != null)
            {
                OnInput();
            }
        }
    }
}
