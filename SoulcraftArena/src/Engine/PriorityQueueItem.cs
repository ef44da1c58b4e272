using System;
using System.Runtime.InteropServices;

namespace SoulcraftArena.Engine
{
    /// <summary>
    /// An item of a priority queue: a value together with its priority.
    /// </summary>
    /// <typeparam name="TValue">The type of the value.</typeparam>
    /// <typeparam name="TPriority">The type of the priority.</typeparam>
    [ComVisible(false)]
    [Serializable]
    public struct PriorityQueueItem<TValue, TPriority>
    {
        /// <summary>
        /// The chained this() assigns the whole struct first, so the auto-properties can then be
        /// set in a struct constructor. Being internal, only this assembly can create items.
        /// </summary>
        internal PriorityQueueItem(TValue val, TPriority pri)
            : this()
        {
            this.Value = val;
            this.Priority = pri;
        }

        /// <summary>
        /// Gets the value
        /// </summary>
        public TValue Value { get; private set; }

        /// <summary>
        /// Gets the priority
        /// </summary>
        public TPriority Priority { get; private set; }
    }
}
