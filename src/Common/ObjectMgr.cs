/*
 * Runs pools of entities of type T and a list of active entities that ManagedUpdate ticks each
 * call. Adds and removals go through a queue that ManagedUpdate drains before ticking, so the list
 * changes only at that point. Calls must come in order: ReserveObject records ids and amounts, the
 * PrepareObject coroutine builds one pool per id, and only then do Get and Return work. Get does
 * not put an object on the active list, so the caller queues an Add itself, while Return queues
 * the Remove.
 */
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using DataClass;
using UnityEngine;

namespace Common
{
    public class ObjectMgr<T> where T : Entity
    {
        #region Variable
        private readonly ObjectFactory<T> _factory;

        private readonly List<T> _objects = new List<T>();
        /// <summary>
        /// Pending Add and Remove commands wait here until the next ManagedUpdate, so calls made
        /// while that method walks _objects, such as Return, only enqueue and never change the list
        /// mid-loop.
        /// </summary>
        private readonly Queue<QueueData<T>> _queue = new Queue<QueueData<T>>();
        private readonly Dictionary<int, BaseObjectPool<T>> _pools = new Dictionary<int, BaseObjectPool<T>>();
        /// <summary>
        /// Object id mapped to pool capacity, filled by ReserveObject and read once by
        /// PrepareObject.
        /// </summary>
        private readonly Dictionary<int, int> _reservedIds = new Dictionary<int, int>();

        #endregion

        #region Function
        public ObjectMgr(ObjectFactory<T> factory)
        {
            _factory = factory;
        }

        public void SetCapacity(int capacity)
        {
            _objects.Capacity = capacity;
        }

        [Editor]
        public void DeleteAll()
        {
            for (var i = 0; i < _objects.Count; i++)
            {
                Object.DestroyImmediate(_objects[i].GameObject);
            }

            _objects.Clear();
        }

        public void Queue(Command command, T obj)
        {
            _queue.Enqueue(new QueueData<T> {Command = command, Data = obj});
        }

        public void Clear()
        {
            _objects.Clear();
        }

        public void ManagedUpdate()
        {
            if (0 < _queue.Count)
            {
                // Drains the whole queue in FIFO order, so an Add followed by a Remove of the same
                // object in one frame cancels out. A Remove of an untracked object does nothing,
                // and a duplicate Add lists the object twice, so it is ticked twice.
                while (0 < _queue.Count)
                {
                    var data = _queue.Dequeue();

                    switch (data.Command)
                    {
                        case Command.Add:
                            _objects.Add(data.Data);
                            break;
                        case Command.Remove:
                            _objects.Remove(data.Data);
                            break;
                    }
                }
            }

            // Commands queued during this loop are not applied until the next call.
            for (var i = 0; i < _objects.Count; i++)
            {
                _objects[i].ManagedUpdate();
            }
        }

        public void ReserveObject(int objectId, int amount)
        {
            // The first reservation for an id wins: ReserveObject(5, 10) followed by
            // ReserveObject(5, 20) keeps 10.
            if (!_reservedIds.ContainsKey(objectId))
            {
                _reservedIds.Add(objectId, amount);
            }
        }

        public IEnumerator PrepareObject(Transform parent)
        {
            using (var enumerator = _reservedIds.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    var data = GameMgr.DataMgr.ObjectDataMgr.GetData(enumerator.Current.Key);
                    var obj = _factory.Create(data, parent);

                    var pool = new BaseObjectPool<T>(_factory) {OriginObject = obj, Capacity = enumerator.Current.Value, WillGrow = true};

                    yield return pool.InitAsync();

                    // A pool is registered only after its init finishes, so until then Get and
                    // Return for that id throw KeyNotFoundException.
                    _pools.Add(enumerator.Current.Key, pool);
                }
            }
        }

        public T Get(int objectId)
        {
            if (_pools.ContainsKey(objectId))
            {
                return _pools[objectId].Get();
            }

            throw new KeyNotFoundException(objectId.ToString());
        }

        public void Return(int objectId, T obj)
        {
            if (_pools.ContainsKey(objectId))
            {
                // The Remove is only queued, so the object stays on the update list until the next
                // ManagedUpdate even though the pool already has it back.
                Queue(Command.Remove, obj);
                _pools[objectId].Return(obj);
            }
            else
            {
                throw new KeyNotFoundException(objectId.ToString());
            }
        }

        #endregion
    }
}
