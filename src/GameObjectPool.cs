/*
 * Pools clones of OriginObject as siblings under the origin's parent, and treats any inactive
 * clone as free. Init fills ReservedAmount clones at once, while InitAsync spreads them one per
 * frame. GetPooledObject returns the first free clone or, when WillGrow is set, a new one, and
 * otherwise null; the caller activates it. Return deactivates the clone and moves it back under
 * the origin's parent.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public sealed class GameObjectPool : MonoBehaviour
{
    #region Variable
    public GameObject OriginObject;
    public int ReservedAmount;
    public bool WillGrow;
    public List<GameObject> PooledObjects;

    public bool IsInitialized;

    #endregion

    #region Function
    public void Terminate()
    {
        // Over a copy of the children, as destroying one shifts the live list being walked.
        foreach (Transform t in gameObject.transform.Cast<Transform>().ToArray())
        {
            // The origin is kept if it is a child of the pool, so later Inits can still clone it.
            if (t.gameObject == OriginObject)
            {
                continue;
            }

            DestroyImmediate(t.gameObject);
        }

        for (var i = 0; i < PooledObjects.Count; i++)
        {
            DestroyImmediate(PooledObjects[i]);
        }

        PooledObjects.Clear();
    }

    public IEnumerator InitAsync()
    {
        PooledObjects = new List<GameObject>(ReservedAmount);

        for (var i = 0; i < ReservedAmount; i++)
        {
            Add();
            // One clone per frame: with ReservedAmount 30, IsInitialized turns true only after 30
            // frames.
            yield return null;
        }

        IsInitialized = true;
    }

    public void Init()
    {
        PooledObjects = new List<GameObject>(ReservedAmount);

        for (var i = 0; i < ReservedAmount; i++)
        {
            Add();
        }

        IsInitialized = true;
    }

    public GameObject GetPooledObject()
    {
        for (var i = 0; i < PooledObjects.Count; i++)
        {
            // A clone is free only when it is inactive both by itself and in the hierarchy; Add's
            // SetActive(false) makes new clones free.
            if (!PooledObjects[i].activeInHierarchy && !PooledObjects[i].activeSelf)
            {
                return PooledObjects[i];
            }
        }

        if (WillGrow)
        {
            return Add();
        }

        return null;
    }

    private GameObject Add()
    {
        var obj = Instantiate(OriginObject);
        obj.SetActive(false);
        obj.transform.SetParent(OriginObject.transform.parent, false);
        // Scale is reset to one whatever the origin's scale is.
        obj.transform.localScale = Vector3.one;
        PooledObjects.Add(obj);
        return obj;
    }

    public void Return(GameObject obj)
    {
        // Objects not in PooledObjects are ignored, so a foreign object is neither deactivated nor
        // moved.
        for (var i = 0; i < PooledObjects.Count; i++)
        {
            if (PooledObjects[i] == obj)
            {
                obj.transform.SetParent(OriginObject.transform.parent, false);
                obj.SetActive(false);
            }
        }
    }

    #endregion
}
