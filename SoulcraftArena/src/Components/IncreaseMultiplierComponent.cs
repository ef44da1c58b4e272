namespace SoulcraftArena.Components
{
    using Delta.Engine;
    using Delta.Utilities.Xml;
    using SoulcraftArena.Entities.Units;
    using SoulcraftArenaServerDatatypes;
    using System;
    using System.Globalization;
    using System.IO;

    /// <summary>This component increases a multiplier (damage, movement speed, ...) dependant on the time.</summary>
    public class IncreaseMultiplierComponent : BaseComponent
    {
        private const string MultiplierTypeProperty = "MultiplierType";

        private const string InitialValueProperty = "InitialValue";

        private const string IncreasingSpeedProperty = "IncreasingSpeed";

        /// <summary>Gets the server synchronization mode.</summary>
        /// <remarks>The server needs the activation of this component.</remarks><value>The server synchronization mode.</value>
        public override ServerSynchronizationMode ServerSynchronizationMode
        { get { return ServerSynchronizationMode.ConsiderEverytime; } }

        /// <summary>Gets or sets the type of the multiplier that will be increased.</summary>
        /// <value>The type of the multiplier.</value>
        public ComponentMultiplierType MultiplierType { get; set; }

        /// <summary>Gets or sets the initial value of the multiplier.</summary>
        /// <value>The initial value.</value>
        public ParameterValue InitialValue { get; set; }

        /// <summary>Gets or sets the increasing speed of the multiplier.</summary>
        /// <value>The increasing speed.</value>
        public ParameterValue IncreasingSpeed { get; set; }

        /// <summary>Initializes a new instance of the <see cref="IncreaseMultiplierComponent"/> class.</summary>
        public IncreaseMultiplierComponent()
        {
            this.MultiplierType = ComponentMultiplierType.Damage;
            this.InitialValue = new ParameterValue();
            this.IncreasingSpeed = new ParameterValue();
        }

        /// <summary>Activates this instance.</summary>
        public override void Activate()
        {
            // The multiplier is reset to the initial value on every activation, so growth from
            // earlier ticks does not carry over. An unset initial value falls back to 1, which
            // leaves the multiplier neutral.
            this.ComponentProperties.SetMultiplier(this.MultiplierType, ParameterValue.GetValue(this.InitialValue, this.ComponentProperties, 1));
        }

        /// <summary>Ticks this instance.</summary>
        /// <remarks>This method is used for continuous effects.</remarks>
        public override void Tick()
        {
            // The growth is linear in time because the speed is scaled by the tick length. For
            // example, starting at 1 with a speed of 0.5 per second, the multiplier reaches 2
            // after two seconds whatever the frame rate. An unset speed falls back to 0, so the
            // multiplier stays at its initial value.
            this.ComponentProperties.SetMultiplier(
                this.MultiplierType,
                this.ComponentProperties.GetMultiplier(this.MultiplierType) + ParameterValue.GetValue(this.IncreasingSpeed, this.ComponentProperties, 0) * Time.TickDelta);
        }

        /// <summary>Saves the object to the specified XML structure.</summary>
        /// <param name="parentNode">The parent XML node.</param>
        /// <param name="info">The info.</param>
        /// <returns>The new XML structure.</returns>
        public override XmlNode SaveToXml(XmlNode parentNode, XmlInfo info)
        {
            XmlNode node = base.SaveToXml(parentNode, info);
            NumberFormatInfo format = CultureInfo.InvariantCulture.NumberFormat;
            // These attribute names must match the ones read in LoadFromXml, or saved data will
            // not load back.
            node.AddAttribute(InitialValueProperty, InitialValue.ToString());
            node.AddAttribute(IncreasingSpeedProperty, IncreasingSpeed.ToString());
            node.AddAttribute(MultiplierTypeProperty, MultiplierType.ToString());
            return node;
        }

        /// <summary>Loads the object from the specified XML structure.</summary>
        /// <param name="node">The parent XML node.</param>
        /// <param name="info">The info.</param>
        public override void LoadFromXml(XmlNode node, XmlInfo info)
        {
            base.LoadFromXml(node, info);
            NumberFormatInfo format = CultureInfo.InvariantCulture.NumberFormat;
            this.InitialValue = ParameterValue.Parse(node.GetAttribute(InitialValueProperty, false));
            this.IncreasingSpeed = ParameterValue.Parse(node.GetAttribute(IncreasingSpeedProperty, false));
            // Enum.Parse throws if the stored name is not a member of ComponentMultiplierType, so
            // renaming a member breaks existing saved data.
            this.MultiplierType = (ComponentMultiplierType)Enum.Parse(typeof(ComponentMultiplierType), node.GetAttribute(MultiplierTypeProperty, false));
        }

        /// <summary>Writes to a stream (for client-server synchronization).</summary>
        /// <param name="writer">The writer.</param>
        /// <param name="mode">The read-write mode.</param>
        public override void WriteToStream(BinaryWriter writer, ReadWriteMode mode)
        {
            base.WriteToStream(writer, mode);
            // Parameters travel only in Full mode. In other modes only the base state is synced,
            // and the reader must skip the same fields.
            if (mode == ReadWriteMode.Full)
            {
                // The write order here must match the read order in ReadFromStream exactly,
                // because the stream carries no field names.
                this.InitialValue.WriteToStream(writer, mode);
                this.IncreasingSpeed.WriteToStream(writer, mode);
                writer.Write((int)this.MultiplierType);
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
                this.InitialValue.ReadFromStream(reader, mode);
                this.IncreasingSpeed.ReadFromStream(reader, mode);
                // The enum is sent as its int value, so reordering or renumbering members breaks
                // sync between builds.
                this.MultiplierType = (ComponentMultiplierType)reader.ReadInt32();
            }
        }

        /// <summary>Clones this instance.</summary>
        /// <returns>The clone.</returns>
        public override BaseComponent Clone()
        {
            IncreaseMultiplierComponent component = base.Clone() as IncreaseMultiplierComponent;
            component.MultiplierType = this.MultiplierType;
            // The parameters are cloned rather than shared, so changing a clone's parameters does
            // not alter this template.
            component.InitialValue = this.InitialValue.Clone() as ParameterValue;
            component.IncreasingSpeed = this.IncreasingSpeed.Clone() as ParameterValue;
            return component;
        }
    }
}
