namespace SoulcraftArena.Components
{
    using System.Globalization;
    using System.IO;
    using Delta.Utilities.Xml;
    using SoulcraftArena.Skills;
    using SoulcraftArenaServerDatatypes;

    /// <summary>
    /// Reduces the target's health
    /// </summary>
    public class ReduceHealthApply : BaseTargetApply
    {
        private const string ValueProperty = "Value";

        /// <summary>
        /// Gets or sets the amount of health reduced
        /// </summary>
        public ParameterValue Value { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ReduceHealthApply" /> class
        /// </summary>
        public ReduceHealthApply()
        {
            this.Value = new ParameterValue();
        }

        /// <summary>
        /// Applies the component to the selected targets
        /// </summary>
        /// <param name="unit">The target to which this component shall be applied</param>
        public override void Apply(SoulcraftArena.Entities.Units.BaseUnit unit)
        {
            // The configured value passes through the Value multiplier of the component properties
            // before it is applied, so the same setting scales with whatever multiplier the skill
            // carries; it falls back to 0 when GetValue yields its default.
            float value = Component.ComponentProperties.GetMultiplier(ParameterValue.GetValue(this.Value, this.Component.ComponentProperties, 0), ComponentMultiplierType.Value);

            // The amount is passed as an absolute figure, unlike the percentual variant which
            // scales it by the target's maximum health.
            unit.ReduceHealth(value);
        }

        /// <summary>
        /// Saves this instance into an XML node.
        /// </summary>
        /// <param name="parentNode">The parent node.</param>
        /// <param name="info">Information associated with all serialization calls.</param>
        /// <returns>The created node.</returns>
        public override XmlNode SaveToXml(XmlNode parentNode, XmlInfo info)
        {
            // The base node is written first so that the Value attribute lands on the node the
            // base class created.
            XmlNode node = base.SaveToXml(parentNode, info);
            NumberFormatInfo numberFormat = CultureInfo.InvariantCulture.NumberFormat;

            // The attribute text is whatever ParameterValue.ToString produces, and LoadFromXml
            // reads it back with ParameterValue.Parse, so those two must stay symmetric.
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

            // Only file writes carry the value; in any other mode nothing beyond the base data is
            // written, and ReadFromStream must skip it under the same condition or the stream
            // falls out of step.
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

            // Must mirror the condition in WriteToStream exactly, or the reader consumes bytes
            // that were never written.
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
            var newObject = base.Clone() as ReduceHealthApply;

            // The parameter is cloned so that editing the copy's Value never changes the original.
            newObject.Value = this.Value.Clone() as ParameterValue;

            return newObject;
        }
    }
}
