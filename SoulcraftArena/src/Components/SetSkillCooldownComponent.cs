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
    /// Sets the selected skill's cooldown
    /// </summary>
    public class SetSkillCooldownComponent : BaseComponent
    {
        private const string SkillSlotTypeProperty = "SkillSlot";
        private const string DurationProperty = "Duration";

        /// <summary>
        /// Initializes a new instance of the <see cref="SetSkillCooldownComponent" /> class
        /// </summary>
        public SetSkillCooldownComponent()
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
                // The server always takes this component into account so that the cooldown it sets
                // also reaches server-side state.
                return ServerSynchronizationMode.ConsiderEverytime;
            }
        }

        /// <summary>
        /// Gets or sets the skill's skill slot
        /// </summary>
        public SkillSlotType SkillSlotType { get; set; }

        /// <summary>
        /// Gets or sets the cooldown period
        /// </summary>
        public ParameterValue Duration { get; set; }

        /// <summary>
        /// Activates the skill timing
        /// </summary>
        public override void Activate()
        {
            BaseUnit caster = this.ComponentProperties.GetUnit(ComponentUnitType.Caster);

            if (caster != null)
            {
                foreach (ActiveSkill skill in caster.SkillSystem.SkillList.Values)
                {
                    // SkillSlotType.All matches every skill of the caster.
                    if (skill.Type == this.SkillSlotType || this.SkillSlotType == SkillSlotType.All)
                    {
                        RemainingState remainingState = skill.MainSkillActionContainer.RemainingState;

                        // The server state is chosen only when the skill ticks with server
                        // synchronization and the server is running this component.
                        if (skill.TickServerSynchronization == true && this.ComponentProperties.GetBoolean(ComponentBooleanType.IsActiveByServer) == true)
                        {
                            remainingState = skill.MainSkillActionContainer.RemainingStateServer;
                        }
                        else
                        {
                            remainingState = skill.MainSkillActionContainer.RemainingState;
                        }

                        // Unlike the inhibition, this overwrites the cooldown, shortening or
                        // lengthening it: 8 s remaining with a duration of 3 becomes 3.
                        remainingState.RemainingCooldown = ParameterValue.GetValue(this.Duration, this.ComponentProperties, 0);
                        // Setting the maximum cooldown equal to the remaining one marks a full,
                        // normal cooldown, which contrasts with the 0 maximum used for inhibition.
                        remainingState.RemainingMaxCooldown = ParameterValue.GetValue(this.Duration, this.ComponentProperties, 0);
                    }
                }
            }
        }

        /// <summary>
        /// Ticks the skill timing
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

            // The slot is stored by name in XML and as an int in binary form.
            node.AddAttribute(SetSkillCooldownComponent.SkillSlotTypeProperty, this.SkillSlotType.ToString());
            node.AddAttribute(SetSkillCooldownComponent.DurationProperty, this.Duration.ToString());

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

            // Enum.Parse throws when the slot attribute is not a SkillSlotType member name.
            this.SkillSlotType = (SkillSlotType)Enum.Parse(typeof(SkillSlotType), node.GetAttribute(SetSkillCooldownComponent.SkillSlotTypeProperty, false));
            this.Duration = ParameterValue.Parse(node.GetAttribute(SetSkillCooldownComponent.DurationProperty, false));
        }

        /// <summary>
        /// Serializes the object to a stream
        /// </summary>
        /// <param name="writer">The binary writer used for writing</param>
        /// <param name="mode">The ReadWriteMode, only serialize if it is in WriteToFile mode</param>
        public override void WriteToStream(BinaryWriter writer, ReadWriteMode mode)
        {
            base.WriteToStream(writer, mode);

            // Slot then Duration, only in file mode; ReadFromStream must mirror this.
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
                // Reads in the same order as WriteToStream.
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
            var newObject = base.Clone() as SetSkillCooldownComponent;

            newObject.SkillSlotType = this.SkillSlotType;
            // Cloning the parameter keeps the copy independent.
            newObject.Duration = this.Duration.Clone() as ParameterValue;

            return newObject;
        }
    }
}
