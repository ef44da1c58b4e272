// System
using System;
using System.ComponentModel;
using System.IO;

// Engine
using SoulcraftArena.Effects;

// Delta
using Delta.Utilities.Datatypes;
using Delta.Utilities.Xml;

using SoulcraftArenaServerDatatypes;

namespace SoulcraftArena.Entities.Environment
{
    /// <summary>
    /// An environment entity for rendering effects
    /// </summary>
    [Android.Runtime.Preserve(AllMembers = true)]
    public class EffectEntity : BaseEntity
    {
        #region Constructors and Destructors

        /// <summary>
        /// Constructor
        /// </summary>
        public EffectEntity()
            : this("", Vector.Zero)
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public EffectEntity(string effectName, Vector position)
            : base(position)
        {
            EffectName = effectName;
            // Active from the start, so Tick starts the effect on the first update.
            IsActive = true;
            Sync = SyncMode.ClientServer;
        }

        #endregion

        #region [Properties]
        
        #region [Constants]

        private const String EffectNameProperty = "EffectName";

        #endregion
            
        private bool effectNameChanged;
        
        private String effectName;

        [Description("Content name of effect")]
        [Category("Effect")]
        public String EffectName
        {
            get
            {
                return effectName;
            }
            set
            {
                effectName = value;
                // Each assignment loads a new effect, including the same name and the empty
                // default; an empty name keeps the old effect.
                ReLoadEffect();
            }
        }

        public override Vector Position
        {
            set
            {
                base.Position = value;

                if (effect != null)
                {
                    // The effect is restarted at the new spot, which also starts it when it was
                    // stopped.
                    effect.Deactivate();
                    EditorEffect.Activate(effect, value);
                }
            }
            get
            {
                return base.Position;
            }
        }

        [Browsable(false)]
        public EditorEffect effect { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Gets the needed data, that have to be loaded for this enitity.
        /// </summary>
        public override void GetPreloadData(Engine.LowLevelPreloadData data)
        {
            base.GetPreloadData(data);
            // Counts one instance of this effect for preloading.
            data.AddEffectCount(effectName, 1);
        }
        
        /// <summary>
        /// Update the effect entity
        /// </summary>
        public override void Tick()
        {
            // Nothing happens without a loaded effect, so it must come from LoadResources or
            // EffectName first.
            if (effect == null)
            {
                return;
            }

            if (IsActive == true)
            {
                //check if the effect is currently running
                if (effect.Effect.IsActive == false)
                {
                    // Restarts the effect whenever it ends, so an active entity plays it in a
                    // loop.
                    EditorEffect.Activate(effect, Position);
                }
            }
            else
            {
                //stop the emitter, if effect still running
                if (effect.Effect.IsActive == true)
                {
                    effect.Effect.StopEmitters();
                }
            }
        }

        /// <summary>
        /// Render the effect and the flag if it should be rendered
        /// </summary>
        public override void Render()
        {
            // Call Base Method
            base.Render();

            if (effect != null)
            {
                if (IsActive == true)
                {
                    // Matches the pause state of the effect to the level; this needs a ParentLevel
                    // whenever an effect exists.
                    if ((ParentLevel.IsPaused == true) && (effect.Effect.IsPaused == false))
                    {
                        effect.Effect.IsPaused = true;
                    }
                    else if ((ParentLevel.IsPaused == false) && (effect.Effect.IsPaused == true))
                    {
                        effect.Effect.IsPaused = false;
                    }
                    
                    // The rotation is negated to match how the effect reads Orientation.
                    effect.Effect.Rotation = -Orientation;

                    //Run effect
                    effect.Effect.Run();
                    effect.Effect.Render();
                }
            }
        }

        /// <summary>
        /// Loads the Effect for this Entity
        /// </summary>
        public void ReLoadEffect()
        {
            if (EffectName != "")
            {
                // Remembers whether the old effect was running so the new one can take its place
                // without a gap.
                var isCurrentActive = effect != null ? effect.Effect.IsActive : false;
                
                if (isCurrentActive)
                {
                    effect.Deactivate();
                }
                //load new effect
                effect = new EditorEffect(EffectName, false);
                // Unmanaged, so this entity runs and renders the effect in Render instead of the
                // effect system.
                effect.Effect.IsManaged = false;
                
                if (isCurrentActive)
                {
                    EditorEffect.Activate(effect, Position);
                }
            }
            effectNameChanged = false;
        }

        /// <summary>
        /// Load Resource for entity
        /// </summary>
        public override void LoadResources()
        {
            // Call the Base Method
            base.LoadResources();

            // Load the effect
            if(effect == null)
            {
                ReLoadEffect();
            }
        }

        /// <summary>
        /// Loads the EffectEntity from an XmlNode
        /// </summary>
        public override void LoadFromXml(XmlNode node, XmlInfo info)
        {
            // Call Base Method
            base.LoadFromXml(node, info);
            
            EffectName = node.GetAttribute(EffectNameProperty, false);
        }

        /// <summary>
        /// Saves the EffectEntity to an XmlNode
        /// </summary>
        public override XmlNode SaveToXml(XmlNode parentNode, XmlInfo info)
        {
            // Call Base Method
            XmlNode node = base.SaveToXml(parentNode, info);
            node.AddAttribute(EffectNameProperty, EffectName);

            return node;
        }

        /// <summary>
        /// Write data to stream for sending over the network
        /// </summary>
        public override void WriteToStream(System.IO.BinaryWriter writer, SoulcraftArenaServerDatatypes.ReadWriteMode mode)
        {
            // Call base function
            base.WriteToStream(writer, mode);

            // On Client and Server Mode - Assigned values:
            // Position.Z
            // EffectName

            if (mode == SoulcraftArenaServerDatatypes.ReadWriteMode.ClientAndServer)
            {
                // Write data - Position.Z
                writer.Write(Position.Z);

                // Write data - EffectName
                writer.Write(EffectName);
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
            // Position.Z
            // EffectName

            if (mode == SoulcraftArenaServerDatatypes.ReadWriteMode.ClientAndServer)
            {
                // Read data - Position.Z
                float zPosition = reader.ReadSingle();

                // Only Z is sent here; assigning Position also restarts a loaded effect at the new
                // height.
                this.Position = new Vector(this.Position.X, this.Position.Y, zPosition);

                // Read data - EffectName
                effectName = reader.ReadString();
            }
        }
        #endregion
    }
}
