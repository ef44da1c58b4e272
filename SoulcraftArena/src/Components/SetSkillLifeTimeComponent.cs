namespace SoulcraftArena.Components
{
    using System;
    using System.IO;
    using Delta.Utilities.Xml;
    using SoulcraftArena.Entities.Units;
    using SoulcraftArena.Helpers;
    using SoulcraftArena.Skills;
    using SoulcraftArenaServerDatatypes;

    /// <summary>
    /// Sets the maximum lifetime of a skill
    /// </summary>
    public class SetSkillLifeTimeComponent : BaseComponent
    {
        private const string SkillSlotTypeProperty = "SkillSlot";
        private const string DurationProperty = "Duration";

        /// <summary>
        /// Initializes a new instance of the <see cref="SetSkillLifeTimeComponent" /> class
        /// </summary>
        public SetSkillLifeTimeComponent()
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
                // The server always takes this component into account so that lifetime changes
                // reach server-side state.
                return ServerSynchronizationMode.ConsiderEverytime;
            }
        }

        /// <summary>
        /// Gets or sets the skill's skill slot
        /// </summary>
        public SkillSlotType SkillSlotType { get; set; }

        /// <summary>
        /// Gets or sets the skill's lifetime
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
                    // SkillSlotType.All selects every skill of the caster.
                    if (skill.Type == this.SkillSlotType || this.SkillSlotType == SkillSlotType.All)
                    {
                        RemainingState remainingState = skill.MainSkillActionContainer.RemainingState;

                        // Uses the server state only when the skill ticks with server
                        // synchronization and the server runs this component.
                        if (skill.TickServerSynchronization == true && this.ComponentProperties.GetBoolean(ComponentBooleanType.IsActiveByServer) == true)
                        {
                            remainingState = skill.MainSkillActionContainer.RemainingStateServer;
                        }
                        else
                        {
                            remainingState = skill.MainSkillActionContainer.RemainingState;
                        }

                        // Setting a lifetime also clears both cooldown values, so an affected
                        // skill is usable at once during that lifetime.
                        remainingState.RemainingSkillLifetime = ParameterValue.GetValue(this.Duration, this.ComponentProperties, 0);
                        remainingState.RemainingCooldown = 0;
                        remainingState.RemainingMaxCooldown = 0;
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

            // The slot is written by name in XML and as an int in binary form.
            node.AddAttribute(SetSkillLifeTimeComponent.SkillSlotTypeProperty, this.SkillSlotType.ToString());
            node.AddAttribute(SetSkillLifeTimeComponent.DurationProperty, this.Duration.ToString());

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

            // Enum.Parse throws on an unknown slot name.
            this.SkillSlotType = (SkillSlotType)Enum.Parse(typeof(SkillSlotType), node.GetAttribute(SetSkillLifeTimeComponent.SkillSlotTypeProperty, false));
            this.Duration = ParameterValue.Parse(node.GetAttribute(SetSkillLifeTimeComponent.DurationProperty, false));
        }

        /// <summary>
        /// Serializes the object to a stream
        /// </summary>
        /// <param name="writer">The binary writer used for writing</param>
        /// <param name="mode">The ReadWriteMode, only serialize if it is in WriteToFile mode</param>
        public override void WriteToStream(BinaryWriter writer, ReadWriteMode mode)
        {
            base.WriteToStream(writer, mode);

            // Slot then Duration, only in file mode, matching ReadFromStream.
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
                // The read order mirrors WriteToStream.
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
            var newObject = base.Clone() as SetSkillLifeTimeComponent;

            newObject.SkillSlotType = this.SkillSlotType;
            // Cloning the parameter keeps the copy independent.
            newObject.Duration = this.Duration.Clone() as ParameterValue;

            return newObject;
        }
    }
}
