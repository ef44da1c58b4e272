namespace SoulcraftArena.Components
{
    using System.Globalization;
    using System.IO;
    using Delta.Utilities.Xml;
    using SoulcraftArena.Skills;
    using SoulcraftArenaServerDatatypes;

    /// <summary>
    /// Reduces the target's health by a percentual value
    /// </summary>
    public class ReduceHealthPercentualApply : BaseTargetApply
    {
        private const string ValueProperty = "Value";

        /// <summary>
        /// Gets or sets the amount of health reduced
        /// </summary>
        public ParameterValue Value { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ReduceHealthPercentualApply" /> class
        /// </summary>
        public ReduceHealthPercentualApply()
        {
            this.Value = new ParameterValue();
        }

        /// <summary>
        /// Applies the component to the selected targets
        /// </summary>
        /// <param name="unit">The target to which this component shall be applied</param>
        public override void Apply(SoulcraftArena.Entities.Units.BaseUnit unit)
        {
            // The resulting value is a fraction of maximum health rather than a percent: with 0.25
            // and a maximum of 400 the target loses 100, while 25 would remove 10000.
            float value = Component.ComponentProperties.GetMultiplier(ParameterValue.GetValue(this.Value, this.Component.ComponentProperties, 0), ComponentMultiplierType.Value);

            // The loss is based on maximum health, not current health, so repeated applications
            // take the same amount each time.
            unit.ReduceHealth(unit.GetMaxHealth() * value);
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

            // Saved through ParameterValue.ToString and read back with ParameterValue.Parse; the
            // two must remain symmetric.
            node.AddAttribute(ValueProperty, this.Value.ToString());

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

            this.Value = ParameterValue.Parse(node.GetAttribute(ValueProperty, false));
        }

        /// <summary>
        /// Serializes the object to a stream
        /// </summary>
        /// <param name="writer">The binary writer used for writing</param>
        /// <param name="mode">The ReadWriteMode, only serialize if it is in WriteToFile mode</param>
        public override void WriteToStream(BinaryWriter writer, ReadWriteMode mode)
        {
            base.WriteToStream(writer, mode);

            // Only file writes carry the value, and ReadFromStream must use the same condition to
            // stay aligned with the stream.
            if (mode == ReadWriteMode.WriteToFile)
            {
                this.Value.WriteToStream(writer, mode);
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

            // Mirrors WriteToStream so that reads and writes consume the same bytes.
            if (mode == ReadWriteMode.WriteToFile)
            {
                this.Value.ReadFromStream(reader, mode);
            }
        }

        /// <summary>
        /// Creates a deep copy of this object
        /// </summary>
        /// <returns>The cloned object</returns>
        public override BaseTargetApply Clone()
        {
            var newObject = base.Clone() as ReduceHealthPercentualApply;

            // Cloning the parameter keeps the copy independent of the original.
            newObject.Value = this.Value.Clone() as ParameterValue;

            return newObject;
        }
    }
}
