/*
 * Keeps objects with a remaining lifetime that Tick reduces by Time.TickDelta. Each object is
 * dropped once its time falls below zero.
 */
using System;
using System.Collections.Generic;
using Delta.Engine;
using Delta.Utilities.Helpers;
using System.Linq;

namespace SoulcraftArena.Memory
{
	public class MemoryObject
	{
		Dictionary<object, float> memorizedItemList;
		public bool ContainsMemorization
		{
			get
			{
				return this.memorizedItemList.Count > 0;
			}
		}

		List<object> objectsToRemove = new List<object>();

		public MemoryObject()
		{
			this.memorizedItemList = new Dictionary<object, float>();
		}

		public void Remember(object objectToRemember, float time)
		{
			if (this.memorizedItemList.ContainsKey(objectToRemember) == false)
			{
				this.memorizedItemList.Add(objectToRemember, time);
			}
			else
			{
				// Remembering an object again resets its time to the new value rather than adding
				// to it.
				this.memorizedItemList[objectToRemember] = time;
            }
		}

		public void Tick()
		{
			// Keys are copied first because setting values while enumerating the dictionary itself
			// would invalidate the enumerator.
			foreach (var obj in this.memorizedItemList.Keys.ToArray())
			{
				this.memorizedItemList[obj] -= Time.TickDelta;
                // The test is strictly below zero. Time 1.0 with TickDelta 0.5 leaves 0.5, then
                // 0.0, and only the third tick removes the object.
                if (this.memorizedItemList[obj] < 0)
                {
                    this.objectsToRemove.Add(obj);
                }
			}

			if (this.objectsToRemove.Count > 0)
			{
				foreach (var item in this.objectsToRemove)
				{
					this.memorizedItemList.Remove(item);
				}
				this.objectsToRemove.Clear();
			}
		}

		public T ReflectFirstObject<T>()
		{
			// Returns whichever key the dictionary enumerates first. Dictionary does not promise
			// any particular order.
			foreach (var item in this.memorizedItemList.Keys)
			{
				return (T)item;
			}
			return default(T);
		}

		public List<T> ReflectAllObjects<T>()
		{
			List<T> list = new List<T>();
			foreach (var item in this.memorizedItemList.Keys)
			{
				list.Add((T)item);
			}
			return list;
		}

		public bool Contains(object objToFind)
		{
			return this.memorizedItemList.ContainsKey(objToFind);
		}
	}
}
