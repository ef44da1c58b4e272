// System
using System.Collections.Generic;
using System.IO;

// Multiplayer
using SoulcraftArena.Multiplayer;

// Delta
using Delta.Engine;
using Delta.Multimedia;
using Delta.Utilities.Datatypes;

// Soulcraft
using SoulcraftArena.Effects;
using SoulcraftArena.Entities.Units;
using SoulcraftArena.Helpers;
using SoulcraftArenaServerDatatypes;

namespace SoulcraftArena.Entities.Environment
{
    /// <summary>
    /// A base class for all entities with an expiry time
    /// </summary>
    [Android.Runtime.Preserve(AllMembers = true)]
    public abstract class BaseLifeTimeEntity : BaseEntity
    {
        #region Properties

        /// <summary>
        /// Flag for a manual entity - prevents the regular end of lifetime code section
        /// </summary>
        public bool IsManualEntity;

        /// <summary>
        /// A tick effect for special visual effects or animations
        /// </summary>
        protected EditorEffect effect;

        /// <summary>
        /// A tick effect for special audio effects or music
        /// </summary>
        private Sound soundEffect;

        /// <summary>
        /// Get the remaining time in seconds
        /// </summary>
        public float RemainingTime
        {
            // Set from Duration by the constructor and again after ReadFromStream, and counted
            // down by Tick, so it drops below zero once the lifetime has passed.
            get;
            protected set;
        }

        /// <summary>
        /// Get the lifetime / age in seconds
        /// </summary>
        public float LifeTime
        {
            // Grows from zero while the entity lives; with Duration 5 and RemainingTime 1.5 this
            // gives 3.5 seconds.
            get { return Duration - RemainingTime; }
        }
        
        /// <summary>
        /// The Sound which is played when the hit effect happens and stopped when the lifetime of the effect expires
        /// </summary>
        public string SoundHitEffectName{ get; set; }

        /// <summary>
        /// Sound with length that can be set
        /// </summary>
        public string SoundEffectName{ get; set; }

        /// <summary>
        /// Duration of the entity
        /// </summary>
        protected float Duration
        {
            get;
            set;
        }

        /// <summary>
        /// Flag for instant deactivation of the effect, instead of just stopping the emmitter
        /// </summary>
        public bool EffectInstantDeactivate
        {
            get;
            protected set;
        }

        /// <summary>
        /// The unit which has casted the effect
        /// </summary>
        protected BaseUnit Caster
        {
            get;
            set;
        }
        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Constructor
        /// </summary>
        public BaseLifeTimeEntity(BaseUnit setCaster, Vector setPosition, float setDuration)
        {
            IsGlobal = false;
            Position = setPosition;
            Caster = setCaster;
            Duration = setDuration;
            // The countdown starts full, so LifeTime is zero right after construction.
            RemainingTime = Duration;

            IsVisible = true;

            effect = null;

            SoundHitEffectName = "";
            SoundEffectName = "";

            IsManualEntity = false;
            EffectInstantDeactivate = false;

            // Synced in both directions, so the stream methods below carry the lifetime values to
            // the peer.
            Sync = SyncMode.ClientServer;
        }

        #endregion

        #region Functions

        /// <summary>
        /// Update the position and orientation of the particles
        /// </summary>
        public override void Tick()
        {
            base.Tick();

            // Check for manual managed entities
            if (IsManualEntity == true)
            {
                // Manual entities never count down or remove themselves; whoever owns them ends
                // their lifetime.
                return;
            }

            // Update Count Down
            RemainingTime -= Time.TickDelta;

            // Handle Lifetime and deactivation
            if (RemainingTime <= 0.0f)
            {
                // This block runs on every tick once the time is up, not only once, until the
                // entity leaves the level.
                if (effect != null)
                {
                    if (EffectInstantDeactivate == true)
                    {
                        effect.Effect.Deactivate();
                    }
                    else
                    {
                        // Stopping the emitters lets live particles fade out, where Deactivate
                        // removes them at once.
                        effect.Effect.StopEmitters();
                    }
                }
                if (soundEffect != null)
                {
                    Engine.Sound.Stop(soundEffect);
                    // Cleared so the sound is stopped only once even though this block repeats.
                    soundEffect = null;
                }
                
                // Remove from game handling
                if (MultiplayerSystem.IsClient == false)
                {
                    // Only the non-client side removes the entity; clients keep it until the
                    // removal reaches them over the network.
                    if (ParentLevel != null)
                    {
                        ParentLevel.Remove(this);
                    }
                }
            }
        }

        /// <summary>
        /// Gets the needed data, that have to be loaded for this enitity.
        /// </summary>
        public override void GetPreloadData(Engine.LowLevelPreloadData data)
        {
            base.GetPreloadData(data);
            data.AddSound(SoundHitEffectName);
            data.AddSound(SoundEffectName);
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
            // IsManualEntity
            // EffectInstantDeactivate
            // SoundHitEffectName
            // SoundEffectName
            
            if (mode == SoulcraftArenaServerDatatypes.ReadWriteMode.ClientAndServer)
            {
                // Write data - Duration
                writer.Write(Duration);
                
                // Write data - IsManualEntity
                writer.Write(IsManualEntity);
                
                // Write data - EffectInstantDeactivate
                writer.Write(EffectInstantDeactivate);
                
                // Write data - SoundHitEffectName
                writer.Write(SoundHitEffectName);
                
                // Write data - SoundEffectName
                writer.Write(SoundEffectName);
                
                // Write data - Caster
                IList<BaseUnit> casterList = new List<BaseUnit>();

                // The caster is sent as a list of zero or one reference, so a missing caster costs
                // no special marker.
                if (Caster != null)
                {
                    casterList.Add(Caster);
                }

                ObjectHelper.ReferenceListToStream(writer, mode, casterList);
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
            // IsManualEntity
            // EffectInstantDeactivate
            // SoundHitEffectName
            // SoundEffectName

            if (mode == SoulcraftArenaServerDatatypes.ReadWriteMode.ClientAndServer)
            {
                // Fields must be read in exactly the order WriteToStream writes them.
                Duration = reader.ReadSingle();

                IsManualEntity = reader.ReadBoolean();
                
                EffectInstantDeactivate = reader.ReadBoolean();
                
                SoundHitEffectName = reader.ReadString();

                SoundEffectName = reader.ReadString();
                
                // Read data
                ObjectHelper.ReferenceListFromStream(reader, mode, delegate(IList<BaseUnit> casterList)
                {
                    // An empty list leaves Caster as it was, since a null caster was written as an
                    // empty list.
                    if (casterList.Count > 0)
                    {
                        Caster = casterList[0];
                    }
                });

                // Set default values
                RemainingTime = Duration;
            }
        }

        #endregion
    }
}
