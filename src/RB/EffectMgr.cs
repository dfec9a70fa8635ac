/*
 * Keeps one static object pool per effect key. Pools are built on first request from the effect
 * data table: the prefab is loaded from the configured effect path plus the data's resource name.
 * GetEffect takes an object from the key's pool and applies the data's local offset, and
 * PlayEffect parents it and plays it. Callers hand objects back through ReturnEffect. Clear
 * terminates every live pool and empties the registry, so it must run before the pooled objects
 * are expected to be gone.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace RB
{
    public class EffectMgr : MonoBehaviour
    {
        #region Property
        public static string EffectPath
        {
            get
            {
                return GameMgr.ClientConfigData.GetResourcePath(DataClass.ResourcePath.EffectPath);
            }
        }
        #endregion Property

        #region Field
        /// <summary>
        /// Static, so it is shared across scenes until Clear; 20 is only the starting capacity.
        /// </summary>
        public static Dictionary<EffectKey, GameObjectPool> EffectsPool = new Dictionary<EffectKey, GameObjectPool>(20);

        #endregion Field

        #region Method
        public static void Clear()
        {
            Dictionary<EffectKey, GameObjectPool>.Enumerator It = EffectsPool.GetEnumerator();

            while (It.MoveNext())
            {
                KeyValuePair<EffectKey, GameObjectPool> Data = It.Current;
                // Uses Unity's bool conversion, so pools whose GameObject was already destroyed
                // are skipped.
                if (Data.Value)
                {
                    Data.Value.Terminate();
                }
            }

            EffectsPool.Clear();
        }

        public static void AddPool(EffectKey key)
        {
            // Duplicate keys are ignored, so each key keeps exactly one pool.
            if (EffectsPool.ContainsKey(key))
            {
                return;
            }

            DataClass.EffectData data = GameMgr.DataMgr.EffectDataMgr.GetData(key);
            // ID 0 marks a key with no effect data. No pool is added then, so GetEffect returns
            // null and tries AddPool again on every later call.
            if (data.ID != 0)
            {
                GameObject OriginObject = ResourceMgr.LoadPrefab(EffectPath + data.ResourceName);

                GameObject NewPooler = new GameObject(data.ResourceName + "Pool");

                // Without a map root the holder object stays at the scene root.
                if (RabbitObjectMgr.MapRoot)
                {
                    NewPooler.transform.SetParent(RabbitObjectMgr.MapRoot);
                }

                GameObjectPool Pool = NewPooler.AddComponent<GameObjectPool>();
                Pool.OriginObject = OriginObject;

                OriginObject.transform.SetParent(NewPooler.transform);
                OriginObject.transform.localPosition = data.GetLocalPosition();
                // Kept inactive under the holder with the data's local offset, so it serves as the
                // pool's template.
                OriginObject.SetActive(false); // 미리 비활성화 해주어야 Awake가 불리지 않습니다.

                // Reserve five objects up front and let the pool grow beyond that; these are
                // assigned before Init is called.
                Pool.ReservedAmount = 5;
                Pool.WillGrow = true;
                Pool.Init();

                EffectsPool.Add(key, Pool);
            }
        }

        // 이펙트를 미리 생성시엔 Hide후 생성시키고, 얻어올 때 키고 위치를 잡아줍니다.
        // 부모를 찾아갔다가 다시 옮기는 과정에서 문제가 발생하고, 지정 부모에 인스턴스를 생성시키지않고
        // 동적 생성시키는 문제도 있어서 이런 방식으로 처리하게 되었습니다.
        public static IEnumerator PreWarmEffect(GameObject effect)
        {
            // The effect stays active until the end of the current frame, and this only runs when
            // started as a coroutine.
            yield return new WaitForEndOfFrame();
            effect.SetActive(false);
        }

        public static Effect GetEffect(EffectKey key)
        {
            if (!EffectsPool.ContainsKey(key))
            {
                AddPool(key);
            }

            // Checked again because AddPool may have added nothing.
            if (EffectsPool.ContainsKey(key))
            {
                GameObject Target = EffectsPool[key].GetPooledObject();

                if (Target != null)
                {
                    DataClass.EffectData data = GameMgr.DataMgr.EffectDataMgr.GetData(key);
                    // The data's local offset is reapplied on every fetch, whether the object is
                    // new or reused.
                    Target.transform.localPosition = data.GetLocalPosition();

                    return Target.GetComponent<Effect>();
                }
            }

            return null;
        }

        /// <summary>
        /// Plays nothing when GetEffect returns null, as for a key with no effect data.
        /// </summary>
        public static void PlayEffect(EffectKey key, Transform parent)
        {
            Effect Target = GetEffect(key);
            if (Target == null)
            {
                return;
            }

            // worldPositionStays false keeps that local offset relative to the new parent.
            Target.transform.SetParent(parent, false);

            Target.Play();
        }

        public static void ReturnEffect(EffectKey key, GameObject effect)
        {
            // An effect whose key has no pool is not returned anywhere.
            if (EffectsPool.ContainsKey(key))
            {
                EffectsPool[key].Return(effect);
            }
        }
        #endregion Method
    }
}
