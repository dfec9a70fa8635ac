/*
 * Turns ObjectData records into BaseObjects: the record's ResourceName prefab is instantiated, a
 * BaseObject added to it, its id set to the record's ID and its parts built from the record.
 * CreateManually does this at once, CreateManuallyAsync as a coroutine that hands the result to a
 * callback, and Create and Clone serve object pools.
 */
using System;
using System.Collections;
using DataClass;
using UnityEngine;

namespace Common
{
    public class BaseObjectFactory: ObjectFactory<BaseObject>
    {
        /// <summary>
        /// Either a failed load or a prefab without a BaseObject throws NullReferenceException.
        /// </summary>
        public static BaseObject CreateEmpty(Transform parent)
        {
            GameObject obj = ResourceMgr.LoadPrefab("Prefab/BaseObject", parent, false);

            if (null == obj)
            {
                throw new NullReferenceException();
            }

            var instance = obj.GetComponent<BaseObject>();

            if (null == instance)
            {
                throw new NullReferenceException();
            }

            return instance;
        }

        public static BaseObject CreateManually(ObjectData data, Transform parent = null)
        {
            var renderer = ResourceMgr.LoadPrefab(data.ResourceName, parent, false);

            if (null == renderer)
            {
                throw new ArgumentException(string.Format("BaseObjectFactory.Create(): can't load renderer. [{0}]", data.ResourceName));
            }

            var obj = renderer.AddComponent<BaseObject>();
            obj.SetId(data.ID);
            obj.AddComponents(data);

            return obj;
        }

        public static IEnumerator CreateManuallyAsync(ObjectData data, Transform parent, Action<BaseObject> onLoadComplete)
        {
            GameObject renderer = null;
            // If the callback never runs or passes null, renderer stays null and the coroutine
            // throws.
            yield return ResourceMgr.LoadPrefabAsync(data.ResourceName,
                delegate(GameObject loadedObject)
                {
                    renderer = loadedObject;
                });

            if (null == renderer)
            {
                throw new ArgumentException(string.Format("BaseObjectFactory.Create(): can't load renderer. [{0}]", data.ResourceName));
            }

            renderer.transform.SetParent(parent, false);
            
            var obj = renderer.AddComponent<BaseObject>();
            obj.SetId(data.ID);
            obj.AddComponents(data);

            // Runs only on success; a failed load ends the coroutine with the exception and no
            // callback.
            onLoadComplete(obj);
        }
        public BaseObject Create(ObjectData data, Transform parent)
        {
            return CreateManually(data, parent);
        }

        public BaseObject Clone(BaseObject origin)
        {
            // The copy is rebuilt from the record for origin's id, so it gets the record's parts
            // rather than origin's current parts or their states; only local position, scale and
            // rotation come from origin.
            ObjectData data = GameMgr.DataMgr.ObjectDataMgr.GetData(origin.GetId());

            BaseObject obj = Create(data, origin.transform.parent);
            obj.Transform.localPosition = origin.Transform.localPosition;
            obj.Transform.localScale = origin.Transform.localScale;
            obj.Transform.localRotation = origin.Transform.localRotation;

            return obj;
        }
    }
}
