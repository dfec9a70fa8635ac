/*
 * Keeps clones of OriginObject made through the factory's Clone, where an inactive clone is free.
 * Set OriginObject, Capacity and WillGrow, then call Init, or run InitAsync as a coroutine making
 * one clone per frame; both deactivate OriginObject afterwards. Get activates and returns the
 * first free clone, and Return deactivates a pooled clone under the origin's parent.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Common
{
	public class BaseObjectPool<T> where T : Entity
	{
		public T OriginObject;
		public int Capacity;
		public bool WillGrow;
		
		public List<T> Pool;

		public bool IsInitialized;

		private ObjectFactory<T> _factory;
		
		public BaseObjectPool(ObjectFactory<T> factory)
		{
			_factory = factory;
		}

		public IEnumerator InitAsync()
		{
			Pool = new List<T>(Capacity);
			for (int i = 0; i < Capacity; ++i)
			{
				Add();
				yield return null;
			}
			
			OriginObject.GameObject.SetActive(false);

			IsInitialized = true;
		}

		public void Init()
		{
			Pool = new List<T>(Capacity);
			for (int i = 0; i < Capacity; ++i)
			{
				Add();
			}
			
			OriginObject.GameObject.SetActive(false);

			IsInitialized = true;
		}

		public T Get()
		{
			for (int i = 0; i < Pool.Count; ++i)
			{
				if (false == Pool[i].GameObject.activeInHierarchy && false == Pool[i].GameObject.activeSelf)
				{
					Pool[i].GameObject.SetActive(true);
					return Pool[i];
				}
			}

			if (WillGrow)
			{
				// With every clone in use, the pool grows by one clone per call; without WillGrow,
				// Get returns null.
				T obj = Add();
				obj.GameObject.SetActive(true);

				return obj;
			}

			return null;
		}

		private T Add()
		{
			T clone = _factory.Clone(OriginObject);

			if (clone)
			{
				clone.GameObject.SetActive(false);
				clone.Transform.SetParent(OriginObject.Transform.parent, false);
				clone.Transform.localScale = OriginObject.Transform.localScale;
				Pool.Add(clone);

				return clone;
			}
			else
			{
				throw new NullReferenceException("OriginObject can't instantiate type T.");
			}
		}

		/// <summary>
		/// Objects not in Pool are ignored and stay active.
		/// </summary>
		public void Return(T obj)
		{
			for (int i = 0; i < Pool.Count; ++i)
			{
				if (Pool[i] == obj)
				{
					obj.Transform.SetParent(OriginObject.Transform.parent, false);
					obj.GameObject.SetActive(false);
				}
			}
		}
	}
}
