/*
 * Switch that forwards presses to one linked map object. Arrival sends SwitchOn and plays a sound,
 * and leaving sends SwitchOff. Both messages are skipped when LinkedId is not a valid sequence id.
 */
using UnityEngine;

namespace RB
{
    /// <summary>
    /// 스위치.
    /// 
    /// 연결된 특수 객체를 발동 시킨다.
    /// </summary>
    public sealed class Switch : StaticObject
    {
        public enum Option
        {
            LinkedId = 0,

            /// <summary>
            /// Max counts the option entries, so exactly one entry is expected.
            /// </summary>
            Max,
        }

        public int LinkedId;

        public override string[] GetOptions()
        {
            var options = new System.Collections.Generic.List<string>();

            options.Add(LinkedId.ToString());

            return options.ToArray();
        }

        protected override void SetOptions(string[] options)
        {
            // Arrays of any other length leave LinkedId unchanged. For options of "12", LinkedId
            // becomes 12; text that does not parse sets it to -1.
            if (options != null && options.Length == (int)Option.Max)
            {
                if (!int.TryParse(options[(int)Option.LinkedId], out LinkedId))
                {
                    LinkedId = -1;
                }
            }
        }
        
        public override void OnMessageSub(string message, RabbitObject obj)
        {
            switch (message)
            {
                case "OnArrive":
                    {
                        if (RabbitObjectMgr.GetValidSeqId(LinkedId) != RabbitObjectMgr.InvalidSeqId)
                        {
                            // The message carries the arriving object, so the linked object, such
                            // as a RemoteBomb, receives the object that pressed the switch.
                            RabbitObjectMgr.MapObjects[LinkedId].DispatchMessage("SwitchOn", obj);
                        }

                        PlaySound(0);
                        break;
                    }
                case "OnLeave":
                    {
                        if (RabbitObjectMgr.GetValidSeqId(LinkedId) != RabbitObjectMgr.InvalidSeqId)
                        {
                            RabbitObjectMgr.MapObjects[LinkedId].DispatchMessage("SwitchOff", obj);
                        }

                        break;
                    }
            }
        }
    }
}
