/*
 * Holds a scene object's keyed behaviour parts and its message hub. Each ManagedUpdate first
 * dispatches messages queued with EnqueueMessage, then updates every Started part, and only then
 * applies add and remove requests queued with EnqueueComponent. Trigger and collision callbacks
 * turn contacts with other BaseObjects of a different tag into ColliderMessage dispatches. Parts
 * are built from an ObjectData record, each receiving this object as owner before its Init runs.
 */
using DataClass;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Common
{
    public class BaseObject : Entity, IMessageListener<BaseObject>
    {
        /// <summary>
        /// Serialized by Unity so it shows in the inspector; the factory overwrites it through
        /// SetId with the data record's ID.
        /// </summary>
        [SerializeField] protected int ObjectId;
        #region Community
        protected readonly MessageMgr<BaseObject> MessageMgr = new MessageMgr<BaseObject>();
        private readonly Queue<KeyValuePair<string, BaseObject>> _queuedMessage =
            new Queue<KeyValuePair<string, BaseObject>>(2);
        #endregion Community

        #region Component
        /// <summary>
        /// Keyed by each part's GetKey with ordinal comparison, so differently cased keys are
        /// distinct; one part per key.
        /// </summary>
        protected Dictionary<string, BaseComponent<string, BaseObject>> Components =
            new Dictionary<string, BaseComponent<string, BaseObject>>(StringComparer.Ordinal);
        #endregion Component

        #region Container
        private readonly Queue<QueueData<BaseComponent<string, BaseObject>>> _componentQueue =
            new Queue<QueueData<BaseComponent<string, BaseObject>>>();
        #endregion Container

        public override int GetId() { return ObjectId; }
        public void SetId(int id) { ObjectId = id; }

        /// <summary>
        /// Parts are terminated first, so a subclass's TerminateInternal sees an object with no
        /// parts.
        /// </summary>
        public override void Terminate()
        {
            ClearComponent();
            TerminateInternal();
        }

        /// <summary>
        /// Zeroes only the Rigidbody's linear and angular velocity; parts and queued messages are
        /// untouched.
        /// </summary>
        public void Reset()
        {
            Rigidbody.velocity = Vector3.zero;
            Rigidbody.angularVelocity = Vector3.zero;
        }

        public virtual void TerminateInternal() { }

        /// <summary>
        /// Only colliders attached to a Rigidbody count, and the BaseObject is looked up on that
        /// Rigidbody's GameObject, so a child collider reports its body's owner. Contacts between
        /// objects with the same tag are ignored.
        /// </summary>
        private void OnTriggerEnter(Collider other)
        {
            if (other.attachedRigidbody)
            {
                var obj =
                    other.attachedRigidbody.gameObject.GetComponent<BaseObject>();
                if (obj != null && tag != obj.tag)
                    DispatchMessage(ColliderMessage.TriggerEnter, obj);
            }
        }

        private void OnTriggerExit(Collider other)
        {
            if (!other.attachedRigidbody) return;
            var obj = other.attachedRigidbody.gameObject.GetComponent<BaseObject>();
            if (obj != null && tag != obj.tag)
                DispatchMessage(ColliderMessage.TriggerExit, obj);
        }

        /// <summary>
        /// Uses the other body in the contact; a collider without a Rigidbody produces no message.
        /// </summary>
        private void OnCollisionEnter(Collision collision)
        {
            if (!collision.rigidbody) return;
            var obj = collision.rigidbody.gameObject.GetComponent<BaseObject>();
            if (obj != null && tag != obj.tag)
            {
                DispatchMessage(ColliderMessage.Collide, obj);
            }
            
        }

        #region TransformUpdate
        public override void ManagedUpdate()
        {
            // MessageQueue
            if (0 < _queuedMessage.Count)
            {
                // Draining with a while loop means a message enqueued by a listener during
                // dispatch is delivered in this same update.
                while (0 < _queuedMessage.Count)
                {
                    var deque = _queuedMessage.Dequeue();
                    DispatchMessage(deque.Key, deque.Value);
                }
                _queuedMessage.Clear();
            }

            foreach (var component in Components)
            {
                // Parts in any other state are skipped; a newly added part stays in None until
                // StartComponent runs.
                if (component.Value.IsState(BaseComponent<string, BaseObject>.ComponentState.Started))
                {
                    component.Value.ManagedUpdate();
                }
            }

            // ComponentQueue
            if (0 < _componentQueue.Count)
            {
                // Applied after the update loop because changing Components while the foreach
                // above enumerates it would throw InvalidOperationException. The foreach does not
                // dequeue, so Clear empties the queue afterwards.
                foreach (var queue in _componentQueue)
                {
                    switch (queue.Command)
                    {
                        case Command.Add:
                            AddComponent(queue.Data);
                            break;
                        case Command.Remove:
                            RemoveComponent(queue.Data.GetKey());
                            break;
                    }
                }
                _componentQueue.Clear();
            }
        }
        #endregion TransformUpdate

        #region Community
        public virtual void OnMessage(string message, BaseObject obj) { }

        public void AddListener(string message, IMessageListener<BaseObject> obj)
        {
            if (obj == null) return;
            MessageMgr.AddListener(message, obj);
        }

        public void RemoveListener(string message, IMessageListener<BaseObject> obj)
        {
            if (obj == null) return;
            MessageMgr.RemoveListener(message, obj);
        }

        /// <summary>
        /// Delivers at once through MessageMgr; EnqueueMessage defers delivery to the next
        /// ManagedUpdate.
        /// </summary>
        public void DispatchMessage(string message, BaseObject obj)
        {
            MessageMgr.DispatchMessage(message, obj);
        }

        public void EnqueueMessage(string message, BaseObject obj)
        {
            _queuedMessage.Enqueue(new KeyValuePair<string, BaseObject>(message, obj));
        }
        #endregion Community

        #region Component
        public Dictionary<string, BaseComponent<string, BaseObject>> AllComponents
        {
            get { return Components; }
        }

        public void EnqueueComponent(QueueData<BaseComponent<string, BaseObject>> data)
        {
            _componentQueue.Enqueue(data);
        }

        /// <summary>
        /// Builds one part per entry of data.Components through ComponentFactory, keyed by that
        /// name; a null array adds nothing.
        /// </summary>
        public void AddComponents(ObjectData data)
        {
            if (data.Components != null)
                for (int i = 0; i < data.Components.Length; ++i)
                {
                    var component = ComponentFactory.Create(data.Components[i]);
                    component.SetKey(data.Components[i]);
                    AddComponent(component);
                }
        }

        /// <summary>
        /// A part whose key is already present is dropped without Init. Owner is set before Init
        /// because parts such as CColliderBase add Unity components to Owner.GameObject inside
        /// Init. The added part is not started.
        /// </summary>
        public void AddComponent(BaseComponent<string, BaseObject> component)
        {
            if (Components.ContainsKey(component.GetKey())) return;
            component.SetOwner(this);
            component.Init();
            Components.Add(component.GetKey(), component);
        }

        public void RemoveComponent(string key)
        {
            if (Components.ContainsKey(key))
            {
                Components[key].Terminate();
                Components.Remove(key);
            }
        }

        public void ClearComponent()
        {
            // Each part gets Terminate without Stop, and the dictionary is emptied only after
            // every part has been terminated.
            using (var enumerator = Components.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    Components[enumerator.Current.Key].Terminate();
                }
            }

            Components.Clear();
        }

        public bool HasComponent(string key)
        {
            return 0 < Components.Count && Components.ContainsKey(key);
        }

        /// <summary>
        /// False for a missing key; otherwise the part's Start result, which is true for a part
        /// already Started.
        /// </summary>
        public bool StartComponent(string key)
        {
            return HasComponent(key) && Components[key].Start();
        }

        public bool StopComponent(string key)
        {
            return HasComponent(key) && Components[key].Stop();
        }

        public BaseComponent<string, BaseObject> GetBaseComponent(string key)
        {
            if (Components.ContainsKey(key))
                return Components[key];
            return null;
        }

        /// <summary>
        /// A missing key gives null; a part of another type under the key makes the cast throw
        /// InvalidCastException.
        /// </summary>
        public T GetComponent<T>(string key) where T : BaseComponent<string, BaseObject>
        {
            if (Components.ContainsKey(key))
                return (T)Components[key];
            return null;
        }
        #endregion Component
    }
}
