using System.Collections.Generic;

namespace Common
{
    /// <summary>
    /// A pooled slot. Data is a field so callers can change a struct in place.
    /// </summary>
    public class PoolNode<T>
    {
        public T Data;
        internal bool InUse;
    }

    /// <summary>
    /// A pool of reusable nodes. Init creates ReservedAmount free nodes; GetPooledObject hands out a
    /// free one, or a new one when none is free and WillGrow is set (null otherwise); Return frees it.
    /// </summary>
    public class MemoryPool<T>
    {
        public int ReservedAmount { get; set; }
        public bool WillGrow;

        private readonly Stack<PoolNode<T>> _freeNodes = new Stack<PoolNode<T>>();

        public void Init()
        {
            _freeNodes.Clear();
            for (int i = 0; i < ReservedAmount; ++i)
            {
                _freeNodes.Push(new PoolNode<T>());
            }
        }

        public PoolNode<T> GetPooledObject()
        {
            PoolNode<T> node;
            if (_freeNodes.Count > 0)
            {
                node = _freeNodes.Pop();
            }
            else if (WillGrow)
            {
                node = new PoolNode<T>();
            }
            else
            {
                return null;
            }

            node.InUse = true;
            return node;
        }

        /// <summary>
        /// A node returned twice is freed only once.
        /// </summary>
        public void Return(PoolNode<T> node)
        {
            if (!node.InUse)
            {
                return;
            }

            node.InUse = false;
            _freeNodes.Push(node);
        }
    }
}
