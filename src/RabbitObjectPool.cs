using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Maps a type string to a pool; Init must run before GetPooledObject or Return, or the dictionary
/// is null.
/// </summary>
public sealed class RabbitObjectPool : MonoBehaviour {
	[Serializable]
	public struct ObjectPoolPair {
		// Object type(eg - enemy, player, etc.)
		public string Type;
		// Assigned Object pool of prefabed object
		public GameObjectPool Pool;
	}

	// List of object pools
	public List<ObjectPoolPair> ObjectPools = new List<ObjectPoolPair>();
	// List of object pools for internal use
	private Dictionary<string, GameObjectPool> _objectPools;
		
	// Shut down function
	public void Terminate() {
		if (_objectPools != null) {
			for (var i = 0; i < ObjectPools.Count; ++i) {
				ObjectPools[i].Pool.Terminate();
			}
		}
	}

	public void Init() {
		_objectPools = new Dictionary<string, GameObjectPool>();
		for (var i = 0; i < ObjectPools.Count; ++i) {
			// Pools fill asynchronously, so a pool can be asked for objects before its coroutine
			// finishes.
			StartCoroutine(ObjectPools[i].Pool.InitAsync());
			// Duplicate Type strings make Dictionary.Add throw.
			_objectPools.Add(ObjectPools[i].Type, ObjectPools[i].Pool);
		}
	}

	public GameObject GetPooledObject(string type) {
		if (_objectPools.ContainsKey(type)) {
			return _objectPools[type].GetPooledObject();
		}

		return null;
	}

	/// <summary>
	/// Pools are keyed by the object's SubType, so the Type entries must match SubType values;
	/// false means the object was left untouched.
	/// </summary>
	public bool Return(GameObject obj) {
		var poolable = obj.GetComponent<RabbitObject>();
		var type = poolable.GetSubType();
		if (_objectPools.ContainsKey(type)) {
			_objectPools[type].Return(obj);
			return true;
		}

		return false;
	}
}
