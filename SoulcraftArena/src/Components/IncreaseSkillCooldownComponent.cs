namespace SoulcraftArena.Components
{
    using Delta.Utilities.Xml;
    using SoulcraftArena.Entities.Units;
    using SoulcraftArena.Skills;
    using SoulcraftArenaServerDatatypes;
    using System;
    using System.Globalization;
    using System.IO;

    /// <summary>This component increases the cooldown of the skills a caster has.</summary>
    public class IncreaseSkillCooldownComponent : BaseComponent
    {
        private const string SkillSlotTypeProperty = "SkillSlot";

        private const string DurationProperty = "Duration";

        /// <summary>Gets the server synchronization mode.</summary>
        /// <remarks>The server needs the activation of this component.</remarks><value>The server synchronization mode.</value>
        public override ServerSynchronizationMode ServerSynchronizationMode
        { get { return ServerSynchronizationMode.ConsiderEverytime; } }

        /// <summary>Gets or sets the skill slot which cooldown will be increased.</summary>
        /// <value>The type of the skill slot.</value>
        public SkillSlotType SkillSlotType { get; set; }

        /// <summary>Gets or sets the duration, i.e. amount of seconds that the cooldown of the skills will be increased for.</summary>
        /// <value>The duration.</value>
        public ParameterValue Duration { get; set; }

        /// <summary>Initializes a new instance of the <see cref="IncreaseSkillCooldownComponent" /> class.</summary>
        public IncreaseSkillCooldownComponent()
        {
            this.Duration = new ParameterValue();
        }

        /// <summary>Activates this instance.</summary>
        public override void Activate()
        {
            // Without a caster there are no skills to delay, so activation does nothing.
            BaseUnit unit = this.ComponentProperties.GetUnit(ComponentUnitType.Caster);
            if (unit != null)
            {
                foreach (ActiveSkill skill in unit.SkillSystem.SkillList.Values)
                {
                    // SkillSlotType.All matches every skill the caster has. Any other value
                    // matches only skills of exactly that slot type.
                    if (skill.Type == this.SkillSlotType || this.SkillSlotType == SkillSlotType.All)
                    {
                        RemainingState state;
                        // On a server-activated run, skills that sync their ticks with the server
                        // use the server-side remaining state. Otherwise the local state is used,
                        // so the delay is applied to the copy that actually counts down in that
                        // context.
                        if (skill.TickServerSynchronization && this.ComponentProperties.GetBoolean(ComponentBooleanType.IsActiveByServer))
                        {
                            state = skill.MainSkillActionContainer.RemainingStateServer;
                        }
                        else
                        {
                            state = skill.MainSkillActionContainer.RemainingState;
                        }

                        // An unset duration falls back to 0, which leaves the cooldowns unchanged.
                        // The value is read inside the loop, so it is evaluated once for each
                        // matching skill.
                        float value = ParameterValue.GetValue(this.Duration, this.ComponentProperties, 0);
                        // The max cooldown is raised together with the remaining cooldown so that
                        // the ratio between them stays in range. For example, remaining 2 of max 5
                        // plus 3 seconds gives 5 of 8.
                        state.RemainingCooldown += value;
                        state.RemainingMaxCooldown += value;
                    }
                }
            }
        }

        /// <summary>Ticks this instance.</summary>
        /// <remarks>This method is used for continuous effects.</remarks>
        public override void Tick()
        {
        }

        /// <summary>Saves the object to the specified XML structure.</summary>
        /// <param name="parentNode">The parent XML node.</param>
        /// <param name="info">The info.</param>
        /// <returns>The new XML structure.</returns>
        public override XmlNode SaveToXml(XmlNode parentNode, XmlInfo info)
        {
            XmlNode node = base.SaveToXml(parentNode, info);
            NumberFormatInfo format = CultureInfo.InvariantCulture.NumberFormat;
            node.AddAttribute(SkillSlotTypeProperty, this.SkillSlotType.ToString());
            node.AddAttribute(DurationProperty, this.Duration.ToString());
            return node;
        }

        /// <summary>Loads the object from the specified XML structure.</summary>
        /// <param name="node">The parent XML node.</param>
        /// <param name="info">The info.</param>
        public override void LoadFromXml(XmlNode node, XmlInfo info)
        {
            base.LoadFromXml(node, info);
            NumberFormatInfo format = CultureInfo.InvariantCulture.NumberFormat;
            // Enum.Parse throws if the stored slot name does not exist in SkillSlotType.
            this.SkillSlotType = (SkillSlotType)Enum.Parse(typeof(SkillSlotType), node.GetAttribute(SkillSlotTypeProperty, false));
            this.Duration = ParameterValue.Parse(node.GetAttribute(DurationProperty, false));
        }

        /// <summary>Writes to a stream (for client-server synchronization).</summary>
        /// <param name="writer">The writer.</param>
        /// <param name="mode">The read-write mode.</param>
        public override void WriteToStream(BinaryWriter writer, ReadWriteMode mode)
        {
            base.WriteToStream(writer, mode);
            if (mode == ReadWriteMode.Full)
            {
                // The field order (slot type, then duration) must mirror ReadFromStream.
                writer.Write((int)this.SkillSlotType);
                this.Duration.WriteToStream(writer, mode);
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
                this.SkillSlotType = (SkillSlotType)reader.ReadInt32();
                this.Duration.ReadFromStream(reader, mode);
            }
        }

        /// <summary>Clones this instance.</summary>
        /// <returns>The clone.</returns>
        public override BaseComponent Clone()
        {
            IncreaseSkillCooldownComponent component = base.Clone() as IncreaseSkillCooldownComponent;
            component.SkillSlotType = this.SkillSlotType;
            component.Duration = this.Duration.Clone() as ParameterValue;
            return component;
        }
    }
}
