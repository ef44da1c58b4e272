using SoulcraftArena.Entities.Units;
using SoulcraftArena.Multiplayer;
using SoulcraftArenaServerDatatypes;

namespace SoulcraftArena.GameTracking.Events
{
    #region GameTracking base

    /// <summary>
    /// Second elapsed event.
    /// </summary>
    public class SecondElapsedEvent : ProcessorEvent
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public SecondElapsedEvent() : this(false)
        {
        }

        /// <summary>
        /// Constructor with reset flag.
        /// </summary>
        /// <param name="isResetEvent"></param>
        public SecondElapsedEvent(bool isResetEvent) : base(isResetEvent)
        {
            // Timer events are marked for network sync so every client sees the same elapsed
            // seconds.
            WantSync = true;
        }
    }

    #endregion
}
