namespace SoulcraftArena.Components
{
    using System;
    using System.Globalization;
    using System.IO;
    using Delta.Utilities.Xml;
    using SoulcraftArena.Entities.Units;
    using SoulcraftArena.Helpers;
    using SoulcraftArena.Skills;
    using SoulcraftArenaServerDatatypes;

    /// <summary>
    /// Inhibits a skill for a certain period of time
    /// </summary>
    public class InhibitSkillComponent : BaseComponent
    {
        private const string SkillSlotTypeProperty = "SkillSlot";
        private const string DurationProperty = "Duration";

        /// <summary>
        /// Initializes a new instance of the <see cref="InhibitSkillComponent" /> class
        /// </summary>
        public InhibitSkillComponent()
        {
            this.Duration = new ParameterValue();
        }

        /// <summary>
        /// Gets which server synchronization mode should be used
        /// </summary>
        /// <value>The server synchronization mode</value>
        public override ServerSynchronizationMode ServerSynchronizationMode
        {
            get
            {
                // The server always takes this component into account so that cooldown changes
                // reach the server-side state.
                return ServerSynchronizationMode.ConsiderEverytime;
            }
        }

        /// <summary>
        /// Gets or sets the skill slot
        /// </summary>
        public SkillSlotType SkillSlotType { get; set; }

        /// <summary>
        /// Gets or sets the duration of the skill's inhibition
        /// </summary>
        public ParameterValue Duration { get; set; }

        /// <summary>
        /// Activates this component
        /// </summary>
        public override void Activate()
        {
            BaseUnit caster = this.ComponentProperties.GetUnit(ComponentUnitType.Caster);

            if (caster != null)
            {
                foreach (ActiveSkill skill in caster.SkillSystem.SkillList.Values)
                {
                    // SkillSlotType.All applies to every skill of the caster.
                    if (skill.Type == this.SkillSlotType || this.SkillSlotType == SkillSlotType.All)
                    {
                        RemainingState remainingState = skill.MainSkillActionContainer.RemainingState;

                        // The server-side state is used only when the skill ticks with server
                        // synchronization and the server runs this component; otherwise the local
                        // state is used.
                        if (skill.TickServerSynchronization == true && this.ComponentProperties.GetBoolean(ComponentBooleanType.IsActiveByServer) == true)
                        {
                            remainingState = skill.MainSkillActionContainer.RemainingStateServer;
                        }
                        else
                        {
                            remainingState = skill.MainSkillActionContainer.RemainingState;
                        }

                        // The duration is resolved per skill inside the loop, against the same
                        // component properties each time.
                        float newCooldown = ParameterValue.GetValue(this.Duration, this.ComponentProperties, 0);

                        // The inhibition only lengthens a cooldown: with 2 s remaining and a
                        // duration of 5, the result is 5, and with 8 s remaining it stays 8.
                        if (remainingState.RemainingCooldown < newCooldown)
                        {
                            remainingState.RemainingCooldown = newCooldown;
                            // The maximum cooldown is set to 0 so the inhibition is told apart
                            // from a normal cooldown, whose maximum is set, as the cooldown
                            // component shows.
                            remainingState.RemainingMaxCooldown = 0;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Ticks this instance
        /// </summary>
        public override void Tick()
        {
        }

        /// <summary>
        /// Saves this instance into an XML node.
        /// </summary>
        /// <param name="parentNode">The parent node.</param>
        /// <param name="info">Information associated with all serialization calls.</param>
        /// <returns>The created node.</returns>
        public override XmlNode SaveToXml(XmlNode parentNode, XmlInfo info)
        {
            XmlNode node = base.SaveToXml(parentNode, info);
            NumberFormatInfo numberFormat = CultureInfo.InvariantCulture.NumberFormat;

            // The slot is saved by enum name in XML but as an int in the binary form, so renaming
            // members breaks XML and reordering them breaks binary data.
            node.AddAttribute(InhibitSkillComponent.SkillSlotTypeProperty, this.SkillSlotType.ToString());
            node.AddAttribute(InhibitSkillComponent.DurationProperty, this.Duration.ToString());

            return node;
        }

        /// <summary>
        /// Loads this instance from an XML node.
        /// </summary>
        /// <param name="node">The XmlNode to load this instance from.</param>
        /// <param name="info">Information associated with all serialization calls.</param>
        public override void LoadFromXml(XmlNode node, XmlInfo info)
        {
            base.LoadFromXml(node, info);
            NumberFormatInfo numberFormat = CultureInfo.InvariantCulture.NumberFormat;

            // Enum.Parse throws when the attribute text does not name a SkillSlotType member.
            this.SkillSlotType = (SkillSlotType)Enum.Parse(typeof(SkillSlotType), node.GetAttribute(InhibitSkillComponent.SkillSlotTypeProperty, false));
            this.Duration = ParameterValue.Parse(node.GetAttribute(InhibitSkillComponent.DurationProperty, false));
        }

        /// <summary>
        /// Serializes the object to a stream
        /// </summary>
        /// <param name="writer">The binary writer used for writing</param>
        /// <param name="mode">The ReadWriteMode, only serialize if it is in WriteToFile mode</param>
        public override void WriteToStream(BinaryWriter writer, ReadWriteMode mode)
        {
            base.WriteToStream(writer, mode);

            // Slot then Duration: this order must match ReadFromStream.
            if (mode == ReadWriteMode.WriteToFile)
            {
                writer.Write((int)this.SkillSlotType);
                this.Duration.WriteToStream(writer, mode);
            }
        }

        /// <summary>
        /// Deserializes the object from a stream
        /// </summary>
        /// <param name="reader">The binary reader used for reading</param>
        /// <param name="mode">The ReadWriteMode, only deserialize if it is in WriteToFile mode</param>
        public override void ReadFromStream(BinaryReader reader, ReadWriteMode mode)
        {
            base.ReadFromStream(reader, mode);

            if (mode == ReadWriteMode.WriteToFile)
            {
                // Reads the slot as an int before Duration, matching the write order.
                this.SkillSlotType = (SkillSlotType)reader.ReadInt32();
                this.Duration.ReadFromStream(reader, mode);
            }
        }

        /// <summary>
        /// Creates a deep copy of this object
        /// </summary>
        /// <returns>The cloned object</returns>
        public override BaseComponent Clone()
        {
            var newObject = base.Clone() as InhibitSkillComponent;

            newObject.SkillSlotType = this.SkillSlotType;
            // The duration parameter is cloned; the slot enum is copied by value.
            newObject.Duration = this.Duration.Clone() as ParameterValue;

            return newObject;
        }
    }
}
