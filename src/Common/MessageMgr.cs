/*
 * Keeps a list of listeners for each message name and calls each listener's OnMessage with the
 * message and a TObject payload. Names are compared ordinally, so "Start" and "start" are separate
 * messages.
 */
using System;
using System.Collections.Generic;

namespace Common
{
    public sealed class MessageMgr<TObject>
    {
        readonly Dictionary<string, List<IMessageListener<TObject>>> _messageTable;

        public MessageMgr()
        {
            _messageTable = new Dictionary<string, List<IMessageListener<TObject>>>(StringComparer.Ordinal);
        }

        /// <summary>
        /// 테이블에 등록된 모든 리스너를 제거합니다.
        /// </summary>
        public void Clear()
        {
            _messageTable.Clear();
        }

        /// <summary>
        /// 특정 메시지 리스너를 테이블에 추가합니다.
        /// </summary>
        public void AddListener(string message, IMessageListener<TObject> obj)
        {
            if (_messageTable.ContainsKey(message))
            {
                // Adding the same listener twice for one message is ignored, so it gets each
                // dispatch once.
                if (_messageTable[message].Contains(obj))
                {
                    return;
                }
                _messageTable[message].Add(obj);
            }
            else
            {
                var list = new List<IMessageListener<TObject>>();
                list.Add(obj);
                _messageTable.Add(message, list);
            }
        }

        /// <summary>
        /// 특정 메시지 리스너를 테이블에서 제거합니다.
        /// </summary>
        public void RemoveListener(string message, IMessageListener<TObject> obj)
        {
            // Removing leaves the list in the table even when it becomes empty; unknown messages
            // are ignored.
            if (_messageTable.ContainsKey(message))
                _messageTable[message].Remove(obj);
        }

        /// <summary>
        /// 특정 메시지 리스너들에게 메시지와 오브젝트 정보를 전송합니다.
        /// </summary>
        public void DispatchMessage(string message, TObject obj)
        {
            // Listeners are called in the order they were added, and null entries are skipped. A
            // listener must not add or remove for the same message during this loop, since
            // changing the list under foreach throws.
            if (_messageTable.ContainsKey(message))
                foreach (var listener in _messageTable[message])
                    if (null != listener)
                        listener.OnMessage(message, obj);
        }
    }
}
