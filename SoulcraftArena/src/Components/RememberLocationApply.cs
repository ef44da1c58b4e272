namespace SoulcraftArena.Components
{
    using System.Globalization;
    using System.IO;
    using Delta.Utilities.Datatypes;
    using Delta.Utilities.Xml;
    using SoulcraftArena.Entities.Units;
    using SoulcraftArena.Helpers;
    using SoulcraftArena.Memory;
    using SoulcraftArena.Skills;
    using SoulcraftArenaServerDatatypes;

    /// <summary>
    /// Saves a location in short term memory
    /// </summary>
    public class RememberLocationApply : BaseTargetApply
    {
        private const string KeyProperty = "Key";
        private const string DurationProperty = "Duration";

        /// <summary>
        /// Gets or sets the string value corresponding to the memory's key
        /// </summary>
        public ParameterString Key { get; set; }

        /// <summary>
        /// Gets or sets the duration in seconds after which the memory gets forgotten
        /// </summary>
        public ParameterValue Duration { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="RememberLocationApply" /> class
        /// </summary>
        public RememberLocationApply()
        {
            this.Key = new ParameterString();
            this.Duration = new ParameterValue();
        }

        /// <summary>
        /// Applies the component to the selected targets
        /// </summary>
        /// <param name="unit">The target to which this component shall be applied</param>
        public override void Apply(BaseUnit unit)
        {
            // The memory belongs to the target unit's skill system, so each unit keeps its own
            // remembered entries.
            ShortTermMemory<string> shortTermMemory = unit.SkillSystem.ShortTermMemory;

            // The stored location is the component's target position, not the unit's own position.
            Vector position = this.Component.ComponentProperties.GetVector(ComponentVectorType.TargetPosition);
            // A missing key resolves to the empty string, so all such components share one entry.
            string key = ParameterString.GetValue(this.Key, this.Component.ComponentProperties, string.Empty);
            float duration = ParameterValue.GetValue(this.Duration, this.Component.ComponentProperties, 0);

            // The old entry is dropped first so that a new Remember replaces the previous location
            // and its timer instead of coexisting with it.
            shortTermMemory.Forget(key);
            // The entry lasts for the duration in seconds; with the fallback of 0 it may expire at
            // once.
            shortTermMemory.Remember<Vector>(key, position, duration);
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

            // Key and Duration are written as attributes through their ToString forms and read
            // back by Parse in LoadFromXml.
            node.AddAttribute(KeyProperty, this.Key.ToString());
            node.AddAttribute(DurationProperty, this.Duration.ToString());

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

            this.Key = ParameterString.Parse(node.GetAttribute(KeyProperty, false));
            this.Duration = ParameterValue.Parse(node.GetAttribute(DurationProperty, false));
        }

        /// <summary>
        /// Serializes the object to a stream
        /// </summary>
        /// <param name="writer">The binary writer used for writing</param>
        /// <param name="mode">The ReadWriteMode, only serialize if it is in WriteToFile mode</param>
        public override void WriteToStream(BinaryWriter writer, ReadWriteMode mode)
        {
            base.WriteToStream(writer, mode);

            // The order Key then Duration is part of the binary format and must match
            // ReadFromStream.
            if (mode == ReadWriteMode.WriteToFile)
            {
                this.Key.WriteToStream(writer, mode);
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

            // Reads Key then Duration, exactly as WriteToStream wrote them, and only in file mode.
            if (mode == ReadWriteMode.WriteToFile)
            {
                this.Key.ReadFromStream(reader, mode);
                this.Duration.ReadFromStream(reader, mode);
            }
        }

        /// <summary>
        /// Creates a deep copy of this object
        /// </summary>
        /// <returns>The cloned object</returns>
        public override BaseTargetApply Clone()
        {
            var newObject = base.Clone() as RememberLocationApply;

            // Both parameters are cloned so the copy shares no parameter objects with the
            // original.
            newObject.Key = this.Key.Clone() as ParameterString;
            newObject.Duration = this.Duration.Clone() as ParameterValue;

            return newObject;
        }
    }
}
