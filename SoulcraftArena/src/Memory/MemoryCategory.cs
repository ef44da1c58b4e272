/*
 * Groups remembered objects by their compile-time type and gives each type a MemoryObject that
 * times entries out. Tick ages every bucket and drops any that became empty. ContainsMemorization
 * therefore turns false once all entries have expired.
 */
using System;
using System.Collections.Generic;
using Delta.Engine;
using Delta.Utilities.Helpers;

namespace SoulcraftArena.Memory
{
	public class MemoryCategory
	{
		/// <summary>
		/// Scratch list. Keys are collected during the loop and removed afterwards, because a
		/// Dictionary cannot be changed while it is enumerated.
		/// </summary>
		List<Type> objectsToRemove = new List<Type>();

		Dictionary<Type, MemoryObject> objects;
		public bool ContainsMemorization
		{
			get
			{
				return this.objects.Count > 0;
			}
		}

		public MemoryCategory()
		{
			this.objects = new Dictionary<Type, MemoryObject>();
		}

		public void Remember<T>(T objectToRemember, float time)
		{
			MemoryObject memObject;
			// The key is the generic T, not the runtime type. An object remembered as a base type
			// is only found again through that base type.
			Type objectType = typeof(T);

			if (this.objects.ContainsKey(objectType) == false)
			{
				memObject = new MemoryObject();
				this.objects.Add(objectType, memObject);
			}
			else
			{
				memObject = this.objects[objectType];
			}

			memObject.Remember(objectToRemember, time);
		}

		public void Tick()
		{
            // Failures during ticking are logged with Log.Info and not rethrown.
            try
            {
                foreach (var item in this.objects)
                {
                    item.Value.Tick();
                    if (!item.Value.ContainsMemorization)
                    {
                        this.objectsToRemove.Add(item.Key);
                    }
                }
                if (this.objectsToRemove.Count > 0)
                {
                    foreach (var item in this.objectsToRemove)
                    {
                        this.objects.Remove(item);
                    }
                    this.objectsToRemove.Clear();
                }
            }
            catch (Exception e)
                {Log.Info("MemoryCategory.Tick failed: " + e); }
		}

		public T ReflectFirstObject<T>()
		{
			MemoryObject memObject;
			Type objectType = typeof(T);

			if (this.objects.ContainsKey(objectType) == false)
			{
				// A missing type yields default(T), which is null for reference types.
				return default(T);
			}
			else
			{
				memObject = this.objects[objectType];
				return memObject.ReflectFirstObject<T>();
			}
		}

		public List<T> ReflectAllObjects<T>()
		{
			MemoryObject memObject;
			Type objectType = typeof(T);

			if (this.objects.ContainsKey(objectType) == false)
			{
				// Unlike ReflectFirstObject, a missing type yields null rather than an empty list.
				return null;
			}
			else
			{
				memObject = this.objects[objectType];
				return memObject.ReflectAllObjects<T>();
			}
		}

		public bool Contains<T>(object objToFind)
		{
			MemoryObject memObject;
			Type objectType = typeof(T);

			if (this.objects.TryGetValue(objectType, out memObject))
			{
				return memObject.Contains(objToFind);
			}
			else
			{
				return false;
			}
		}
	}
}
