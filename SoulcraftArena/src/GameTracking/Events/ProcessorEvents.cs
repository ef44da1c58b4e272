using System;
using System.ComponentModel;
using System.IO;
using SoulcraftArena.Entities.Units;
using SoulcraftArena.Multiplayer;
using SoulcraftArenaServerDatatypes;

namespace SoulcraftArena.GameTracking.Events
{
    #region ProcessorEvents

    /// <summary>
    /// Kill event.
    /// </summary>
    public class KillEvent : ProcessorEvent
    {
        /// <summary>
        /// Gets the killer.
        /// </summary>
        public BaseUnit Killer { get; private set; }
        
        /// <summary>
        /// Gets the casualty.
        /// </summary>
        public BaseUnit Casualty { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="SoulcraftArena.GameTracking.Events.KillEvent"/> class.
        /// </summary>
        public KillEvent() : this(false, null, null)
        {}

        /// <summary>
        /// Initializes a new instance of the <see cref="SoulcraftArena.GameTracking.Events.KillEvent"/> class.
        /// </summary>
        /// <param name="isResetEvent">If set to <c>true</c> is reset event.</param>
        public KillEvent(bool isResetEvent) : this(isResetEvent, null, null)
        {}

        /// <summary>
        /// Initializes a new instance of the <see cref="SoulcraftArena.GameTracking.Events.KillEvent"/> class.
        /// </summary>
        /// <param name="setKiller">Set killer.</param>
        /// <param name="setCasualty">Set casualty.</param>
        public KillEvent(BaseUnit setKiller, BaseUnit setCasualty) : this(false, setKiller, setCasualty)
        {}

       /// <summary>
        /// Initializes a new instance of the <see cref="SoulcraftArena.GameTracking.Events.KillEvent"/> class.
        /// </summary>
        /// <param name="isResetEvent">If set to <c>true</c> is reset event.</param>
        /// <param name="setKiller">Set killer.</param>
        /// <param name="setCasualty">Set casualty.</param>
        /// <remarks>If <paramref name="isResetEvent"/> is <c>true</c>the data parameters could be null.</remarks>
        public KillEvent(bool isResetEvent, BaseUnit setKiller, BaseUnit setCasualty) : base(isResetEvent)
        {
            // Kill events are marked for network sync, so they go through WriteToStream and
            // ReadFromStream.
            WantSync = true;
            
            Killer = setKiller;
            Casualty = setCasualty;
        }

        /// <summary>
        /// Write the event contents to a memory stream.
        /// </summary>
        /// <param name="writer">Pointer to the memory stream that is being written to</param>
        /// <param name="mode">Read/write mode.</param>
        /// <seealso cref="SoulcraftArena.GameTracking.Events.ProcessorEvent.WriteToStream"/>
        public override void WriteToStream(BinaryWriter writer, SoulcraftArenaServerDatatypes.ReadWriteMode mode)
        {
            base.WriteToStream(writer, mode);
            
            // Each unit is written as a null flag followed by its NetworkId only when present, so
            // the reader must check the flag before reading an id. A killer with NetworkId 7
            // writes false then 7; a null killer writes only true.
            writer.Write(Killer == null);
            if (Killer != null)
            {
                writer.Write(Killer.NetworkId);
            }
            writer.Write(Casualty == null);
            if (Casualty != null)
            {
                writer.Write(Casualty.NetworkId);
            }
        }

        /// <summary>
        /// Read the event contents to a memory stream.
        /// </summary>
        /// <param name="reader">Pointer to the memory stream that is being read from</param> 
        /// <param name="mode">Read/write mode.</param>
        /// <seealso cref="SoulcraftArena.GameTracking.Events.ProcessorEvent.ReadFromStream"/>
        public override void ReadFromStream(BinaryReader reader, SoulcraftArenaServerDatatypes.ReadWriteMode mode)
        {
            base.ReadFromStream(reader, mode);

            // Reads must mirror WriteToStream exactly: base flag, killer flag and optional id,
            // then casualty flag and optional id.
            bool isKillerNull = reader.ReadBoolean();
            if (!isKillerNull)
            {
                int killerId = reader.ReadInt32();
                // Units are looked up by NetworkId in the multiplayer object manager rather than
                // sent in full, so the unit must already exist on the receiving side.
                Killer = MultiplayerSystem.Instance.ObjectManager.Get<BaseUnit>(killerId);
            }
            else
            {
                Killer = null;
            }
            // Unlike Killer, Casualty is not cleared when its flag says null, so a reused event
            // keeps its previous casualty.
            bool isCasualtyNull = reader.ReadBoolean();
            if (!isCasualtyNull)
            {
                int casualtyId = reader.ReadInt32();
                Casualty = MultiplayerSystem.Instance.ObjectManager.Get<BaseUnit>(casualtyId);
            }
        }
    }

    #endregion

    #region ProcessorEvent

    /// <summary>
    /// Base class of all events handled by the processors.
    /// </summary>
    public abstract class ProcessorEvent : INetworkObject, INetworkData
    {
        #region INetworkObject Members

        /// <summary>
        /// Sets or gets the NetworkId of the object
        /// </summary>
        [Browsable(false)]
        public int NetworkId { get; set; }

        #endregion

        #region INetworkData Members

        /// <summary>
        /// Sets or gets the SyncMode of the object
        /// </summary>
        [Browsable(false)]
        public SyncMode Sync { get; set; }

        /// <summary>
        /// Sets if the object want be sync or not
        /// </summary>
        [Browsable(false)]
        public bool WantSync { get; set; }

        #endregion

        /// <summary>
        /// If true processors should do a reset processing of this event
        /// </summary>
        public bool IsResetEvent { get; set; }

        /// <summary>
        /// Constructor.
        /// </summary>
        public ProcessorEvent() : this(false)
        { 
        }

        /// <summary>
        /// Constructor with reset flag.
        /// </summary>
        /// <param name="isResetEvent"></param>
        public ProcessorEvent(bool isResetEvent)
        {
            // Subclasses pass the reset flag through here; processors read IsResetEvent to decide
            // between clearing state and applying data.
            IsResetEvent = isResetEvent;
        }

        #region Member functions

        /// <summary>
        /// Write the event contents to a memory stream.
        /// </summary>
        /// <param name="writer">Pointer to the memory stream that is being written to</param>
        /// <param name="mode">Read/write mode.</param>
        /// <seealso cref="SoulcraftArena.GameTracking.Events.ProcessorEvent.WriteToStream"/>
        public virtual void WriteToStream(BinaryWriter writer, ReadWriteMode mode)
        {
            // The reset flag always comes first in the stream, and subclass overrides append their
            // fields after calling this.
            writer.Write(IsResetEvent);
        }

        /// <summary>
        /// Read the event contents to a memory stream.
        /// </summary>
        /// <param name="reader">Pointer to the memory stream that is being read from</param>
        /// <param name="mode">Read/write mode.</param>
        /// <seealso cref="SoulcraftArena.GameTracking.Events.ProcessorEvent.ReadFromStream"/>
        public virtual void ReadFromStream(BinaryReader reader, ReadWriteMode mode)
        {
            // Must stay the first read so subclass overrides line up with what WriteToStream
            // produced.
            IsResetEvent = reader.ReadBoolean();
        }

        /// <summary>
        /// Is this object relevant for the given player?
        /// The object will be send to the player only if this function returns true.
        /// Override this function to implement visibility checks for multiplayer games.
        /// </summary>
        /// <param name="playerId">PlayerId to check relevancy for.</param>
        /// <returns>True if object is relevant, otherwise false.</returns>
        public virtual bool IsNetRelevantForPlayer(Int32 playerId)
        {
            // By default every event is sent to every player; overrides can limit this per player.
            return true;
        }

        #endregion
    }

    #endregion
}
