namespace SoulcraftArena.Components
{
    using Delta.Utilities.Xml;
    using SoulcraftArena.Entities.Units;
    using SoulcraftArena.Level;
    using SoulcraftArena.Multiplayer;
    using SoulcraftArenaServerDatatypes;
    using System;
    using System.IO;

    /// <summary>An effect that is manageable within the par-file (component list) and is registered at the level as a team effect with a visibility type.</summary>
    public class ManageableTeamEffectComponent : ManageableEffectComponent
    {
        private const string VisibilityTypeProperty = "VisibilityType";

        /// <summary>Gets or sets the visibility type.</summary>
        /// <value>The type of the visibility type.</value>
        public VisibilityType VisibilityType { get; set; }

        /// <summary>Initializes a new instance of the <see cref="ManageableTeamEffectComponent" /> class.</summary>
        public ManageableTeamEffectComponent()
        {
            // New instances are visible to all by default. Loading from XML overwrites this value.
            this.VisibilityType = VisibilityType.All;
        }

        /// <summary>Activates this instance.</summary>
        public override void Activate()
        {
            // The base activation runs first because it creates the effect that is registered
            // below.
            base.Activate();
            BaseUnit caster = this.ComponentProperties.GetUnit(ComponentUnitType.Caster);
            // The effect is registered only if one was created and the caster belongs to a level.
            if (this.effect != null && caster != null && caster.ParentLevel != null)
            {
                TeamEffect teamEffect = new TeamEffect();
                teamEffect.Caster = caster;
                teamEffect.Effect = this.effect;
                // The level uses the caster and the visibility type to decide which team sees the
                // effect.
                teamEffect.VisibilityType = this.VisibilityType;
                caster.ParentLevel.AddLevelEffect(teamEffect);
            }
        }

        /// <summary>Saves the object to the specified XML structure.</summary>
        /// <param name="parentNode">The parent XML node.</param>
        /// <param name="info">The info.</param>
        /// <returns>The new XML structure.</returns>
        public override XmlNode SaveToXml(XmlNode parentNode, XmlInfo info)
        {
            XmlNode node = base.SaveToXml(parentNode, info);
            node.AddAttribute(VisibilityTypeProperty, this.VisibilityType.ToString());
            return node;
        }

        /// <summary>Loads the object from the specified XML structure.</summary>
        /// <param name="node">The parent XML node.</param>
        /// <param name="info">The info.</param>
        public override void LoadFromXml(XmlNode node, XmlInfo info)
        {
            base.LoadFromXml(node, info);
            // Enum.Parse throws if the stored name is not a VisibilityType member.
            this.VisibilityType = (VisibilityType)Enum.Parse(typeof(VisibilityType), node.GetAttribute(VisibilityTypeProperty, false));
        }

        /// <summary>Writes to a stream (for client-server synchronization).</summary>
        /// <param name="writer">The writer.</param>
        /// <param name="mode">The read-write mode.</param>
        public override void WriteToStream(BinaryWriter writer, ReadWriteMode mode)
        {
            base.WriteToStream(writer, mode);
            if (mode == ReadWriteMode.Full)
            {
                // The enum is sent as its int value, after all fields of the base classes.
                writer.Write((int)this.VisibilityType);
            }
        }

        /// <summary>Reads from a stream (for client-server synchronization).</summary>
        /// <param name="reader">The reader.</param>
        /// <param name="mode">The read-write mode.</param>
        public override void ReadFromStream(BinaryReader reader, ReadWriteMode mode)
        {
            base.ReadFromStream(reader, mode);
            if (mode == ReadWriteMode.Full)
            {
                this.VisibilityType = (VisibilityType)reader.ReadInt32();
            }
        }

        /// <summary>Clones this instance.</summary>
        /// <returns>The clone.</returns>
        public override BaseComponent Clone()
        {
            ManageableTeamEffectComponent component = base.Clone() as ManageableTeamEffectComponent;
            component.VisibilityType = this.VisibilityType;
            return component;
        }
    }
}
