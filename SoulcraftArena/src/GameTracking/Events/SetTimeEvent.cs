using System.IO;
using Delta.Utilities.Datatypes;
using SoulcraftArena.GameTracking;
using SoulcraftArena.Multiplayer;
using SoulcraftArenaServerDatatypes;

namespace SoulcraftArena.GameTracking.Events
{
    /// <summary>
    /// Set time-gaining event.
    /// The SetTimeEvent forces set of the game time to the processor.
    /// </summary>
    public class SetTimeEvent : ProcessorEvent
    {
        /// <summary> New current game time in seconds </summary>
        public int NewTime { get; private set; }

        /// <summary> Initialize event </summary>
        public SetTimeEvent() : this(0) { }

        /// <summary> Initialize event </summary>
        public SetTimeEvent(int newTime) : base(false)
        {
            // Always synced, so a server side time change also reaches clients and overrides their
            // counter there.
            this.WantSync = true;
            this.NewTime = newTime;
        }

        public override void WriteToStream(BinaryWriter writer, ReadWriteMode mode)
        {
            base.WriteToStream(writer, mode);
            // A single 32 bit int after the base fields; ReadFromStream must read in the same
            // order.
            writer.Write(this.NewTime);
        }

        public override void ReadFromStream(BinaryReader reader, ReadWriteMode mode)
        {
            base.ReadFromStream(reader, mode);
            this.NewTime = reader.ReadInt32();
        }
    }
}
