// System
using System.IO;

// Multiplayer
using SoulcraftArena.Multiplayer;

// Delta
using Delta.Engine;
using Delta.Utilities.Datatypes;

namespace SoulcraftArena.Entities.Environment
{
    /// <summary>
    /// An effect entity with an expiry time
    /// </summary>
    [Android.Runtime.Preserve(AllMembers = true)]
    class ExpiringEffectEntity : EffectEntity
    {
        #region Properties

        /// <summary>
        /// The duration
        /// </summary>
        private float duration;

        /// <summary>
        /// The actual remaining time
        /// </summary>
        private float remainingDuration;

        /// <summary>
        /// Gets or Sets the duration
        /// </summary>
        public float Duration
        {
            // Setting the duration also restarts the countdown, so a new value gives the full time
            // again.
            set { duration = value;
                remainingDuration = duration; }
            get { return duration; }
        }

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Constructor
        /// </summary>
        public ExpiringEffectEntity() : this("", Vector.Zero, 0)
        {
        }
        
        /// <summary>
        /// Constructor
        /// </summary>
        public ExpiringEffectEntity(string effectName, Vector position, float duration) : base(effectName, position)
        {
            // With the default constructor the duration is 0, so the first Tick already ends the
            // effect.
            Duration = duration;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Update the entity
        /// </summary>
        public override void Tick()
        {
            base.Tick();

            remainingDuration -= Time.TickDelta;

            // Keeps running on later ticks after expiry as well, until the entity is removed.
            if (remainingDuration <= 0.0f)
            {
                if (effect != null)
                {
                    effect.Deactivate();
                }

                // Marked inactive on every side, so a client stops the effect even before the
                // server's removal arrives.
                IsActive = false;

                // Remove from game handling
                if (MultiplayerSystem.IsClient == false)
                {
                    if (ParentLevel != null)
                    {
                        // As in BaseLifeTimeEntity, only the non-client side removes the entity
                        // from the level.
                        ParentLevel.Remove(this);
                    }
                }
            }
        }

        /// <summary>
        /// Write data to stream for sending over the network
        /// </summary>
        public override void WriteToStream(System.IO.BinaryWriter writer, SoulcraftArenaServerDatatypes.ReadWriteMode mode)
        {
            // Call base function
            base.WriteToStream(writer, mode);

            // On Client and Server Mode - Assigned values:
            // Duration
            
            if (mode == SoulcraftArenaServerDatatypes.ReadWriteMode.ClientAndServer)
            {
                // Write data - Duration
                writer.Write(Duration);                
            }
        }

        /// <summary>
        /// Read data from stream for receiving over the network
        /// </summary>
        public override void ReadFromStream(System.IO.BinaryReader reader, SoulcraftArenaServerDatatypes.ReadWriteMode mode)
        {
            // Call base function
            base.ReadFromStream(reader, mode);
            
            // On Client and Server Mode - Assigned values:
            // Duration

            if (mode == SoulcraftArenaServerDatatypes.ReadWriteMode.ClientAndServer)
            {
                Duration = reader.ReadSingle();

                // Already done by the Duration setter; the countdown restarts from the received
                // value either way.
                remainingDuration = Duration;
            }
        }
        #endregion
    }
}
