using System;
using System.Collections.Generic;
using System.IO;
using SoulcraftArena.GameTracking.Events;
using SoulcraftArena.Helpers;
using SoulcraftArenaServerDatatypes;

namespace SoulcraftArena.GameTracking
{
    /// <summary>
    /// Abstract base class for processors.
    /// A processor collects event gameplay events, e.g. all actions with a certain type of item.
    /// These events may come from multiple entities and are saved within the processor.
    /// Exactly one processor exists for each of the game event types.
    /// </summary>
    public class BaseProcessor: INetworkData
    {
        /// <summary> Event types relevant to processor </summary>
        public List<Type> ProcessorEventTypes { get; private set; }

        /// <summary> Constructor </summary>
        public BaseProcessor()
        {
            // all collected event types are initialized here
            this.ProcessorEventTypes = new List<Type>();
        }

        /// <summary> Process all relevant events and update the state </summary>
        public virtual void ProcessEvents(List<ProcessorEvent> eventList)
        {
        }

        // same methods as in network data object
        public virtual void WriteToStream(BinaryWriter writer, ReadWriteMode mode)
        {
            // subclasses shold overwrite this
        }

        /// <summary>
        /// Stream order must mirror WriteToStream field by field, because the reader holds no field
        /// names or sizes.
        /// </summary>
        public virtual void ReadFromStream(BinaryReader reader, ReadWriteMode mode)
        {
            // subclasses shold overwrite this
        }
    }
}
