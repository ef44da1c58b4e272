/*
 * Forgets remembered objects after a time, filing them first by a caller-chosen category key of
 * type T2 and then by object type. Callers remember each object with a lifetime and call Tick
 * regularly. Each Tick ages every category and removes categories whose objects have all expired.
 * Forget and ForgetAll drop categories at once.
 */
using System;
using System.Collections.Generic;

namespace SoulcraftArena.Memory
{
    public class ShortTermMemory<T2>
    {
        Dictionary<T2, MemoryCategory> memoryObjects;
        /// <summary>
        /// Emptied categories are gathered here and removed after the loop over the keys.
        /// </summary>
        List<T2> categoriesToRemove = new List<T2>();

        public ShortTermMemory()
        {
            this.memoryObjects = new Dictionary<T2, MemoryCategory>();
        }

        public void Remember<T>(T2 category, T objectToRemember, float time)
        {
            MemoryCategory memObject = null;
            if (this.memoryObjects.ContainsKey(category) == false)
            {
                memObject = new MemoryCategory();
                this.memoryObjects.Add(category, memObject);
            }
            else
            {
                memObject = this.memoryObjects[category];
            }

            // Remembering the same object again in the same category and type resets its timer.
            memObject.Remember<T>(objectToRemember, time);

        }


        public void Tick()
        {
            foreach (var item in this.memoryObjects.Keys)
            {
                // Only the category's contents change here, not this dictionary, so iterating Keys
                // stays valid.
                this.memoryObjects[item].Tick();
                if (!this.memoryObjects[item].ContainsMemorization)
                {
                    this.categoriesToRemove.Add(item);
                }
            }

            if (this.categoriesToRemove.Count > 0)
            {
                foreach (var item in this.categoriesToRemove)
                {
                    this.memoryObjects.Remove(item);
                }
                this.categoriesToRemove.Clear();
            }
        }

        public void Forget(T2 category)
        {
            if (this.memoryObjects.ContainsKey(category))
            {
                this.memoryObjects.Remove(category);
            }
        }

        public void ForgetAll()
        {
            this.memoryObjects.Clear();
        }

        /// <summary>
        /// T is not used. This only tells whether the category exists, whatever types it holds.
        /// </summary>
        public bool HasObject<T>(T2 category)
        {
            return this.memoryObjects.ContainsKey(category);
        }

        public T ReflectFirstObject<T>(T2 category)
        {

            if (this.memoryObjects.ContainsKey(category) == false)
            {
                return default(T);
            }
            else
            {
                return this.memoryObjects[category].ReflectFirstObject<T>();
            }
        }

        /// <summary>
        /// Looks only inside the bucket for T, so the same object remembered under another type is
        /// not found.
        /// </summary>
        public bool ContainsObject<T>(T2 category, object objToFind)
        {
            MemoryCategory memObject;
            if (this.memoryObjects.TryGetValue(category, out memObject))
            {
                return memObject.Contains<T>(objToFind);
            }
            else
            {
                return false;
            }
        }
        public List<T> ReflectAllObjects<T>(T2 category)
        {
            if (this.memoryObjects.ContainsKey(category) == false)
            {
                // A missing category yields null, while ReflectFirstObject yields default(T).
                return null;
            }
            else
            {
                return this.memoryObjects[category].ReflectAllObjects<T>();
            }
        }
    }
}
