/*
 * Forwards one tracked ProcessorEvent to clients, which hand it to the level's game tracker.
 */
namespace SoulcraftArena.Multiplayer.Events
{
    using SoulcraftArena.GameTracking.Events;
    using System.IO;
    using SoulcraftArena;
    using Delta.Utilities.Datatypes;
    using SoulcraftArena.Helpers;
    using SoulcraftArenaServerDatatypes;

    /// <summary>
    /// Event, which causes the client to update the game tracker.
    /// </summary>
    public class GameTrackerEvent : BaseNetworkEvent
    {
        private ProcessorEvent trackedEvent;

        public GameTrackerEvent()
        {
            this.trackedEvent = null;
        }

        public GameTrackerEvent(ProcessorEvent setTrackedEvent)
        {
            this.trackedEvent = setTrackedEvent;
        }

        public override void ReadFromStream(BinaryReader reader, ReadWriteMode mode)
        {
            base.ReadFromStream(reader, mode);

            // Unlike player creation, this passes the caller's mode through rather than forcing a
            // full read; WriteToStream does the same, so both sides use one mode.
            trackedEvent = ObjectHelper.ReadFromStream<ProcessorEvent>(reader, mode);
        }

        public override void WriteToStream(BinaryWriter writer, ReadWriteMode mode)
        {
            base.WriteToStream(writer, mode);

            ObjectHelper.WriteToStream(writer, mode, trackedEvent);
        }

        public override void Execute()
        {
            // Only a client with a loaded level and tracker applies the event; otherwise it is
            // dropped.
            if (MultiplayerSystem.IsClient && Program.RootScene.Level != null && Program.RootScene.Level.GameTracker != null)
            {
                Program.RootScene.Level.GameTracker.AddProcessorEvent(trackedEvent, true);
            }
        }
    }
}
