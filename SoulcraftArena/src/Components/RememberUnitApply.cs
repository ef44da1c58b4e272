namespace SoulcraftArena.Components
{
    using System;
    using System.IO;
    using Delta.Utilities.Xml;
    using SoulcraftArena.Entities.Units;
    using SoulcraftArena.Helpers;
    using SoulcraftArena.Memory;
    using SoulcraftArena.Skills;
    using SoulcraftArenaServerDatatypes;

    /// <summary>
    /// Saves a unit in short term memory
    /// </summary>
    public class RememberUnitApply : BaseTargetApply
    {
        private const string KeyProperty = "Key";
        private const string DurationProperty = "Duration";
        private const string UnitTypeProperty = "UnitType";

        /// <summary>
        /// Gets or sets the string value corresponding to the memory's key
        /// </summary>
        public ParameterString Key { get; set; }

        /// <summary>
        /// Gets or sets the duration in seconds after which the memory gets forgotten
        /// </summary>
        public ParameterValue Duration { get; set; }

        /// <summary>
        /// Gets or sets the type of the unit which should be remembered
        /// </summary>
        public ComponentUnitType UnitType { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="RememberUnitApply" /> class
        /// </summary>
        public RememberUnitApply()
        {
            this.Key = new ParameterString();
            this.Duration = new ParameterValue();
            this.UnitType = ComponentUnitType.Caster;
        }

        /// <summary>
        /// Applies the component to the selected targets
        /// </summary>
        /// <param name="unit">The target to which this component shall be applied</param>
        public override void Apply(BaseUnit unit)
        {
            // The memory lives on the target unit, while the remembered unit is chosen separately
            // by UnitType.
            ShortTermMemory<string> shortTermMemory = unit.SkillSystem.ShortTermMemory;

            // By default the caster is remembered, as set in the constructor.
            BaseUnit unitToRemember = this.Component.ComponentProperties.GetUnit(this.UnitType);

            // When the chosen unit is absent, any existing entry under the key is left untouched.
            if (unitToRemember == null)
            {
                return;
            }

            string key = ParameterString.GetValue(this.Key, this.Component.ComponentProperties, string.Empty);
            float duration = ParameterValue.GetValue(this.Duration, this.Component.ComponentProperties, 0);

            // Forgetting first makes this a replacement: the unit and a fresh timer overwrite any
            // earlier entry under the same key.
            shortTermMemory.Forget(key);
            shortTermMemory.Remember<BaseUnit>(key, unitToRemember, duration);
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

            node.AddAttribute(KeyProperty, this.Key.ToString());
            node.AddAttribute(DurationProperty, this.Duration.ToString());
            // The enum is stored by name, so renaming a ComponentUnitType member breaks existing
            // XML, whereas the binary form stores its integer value.
            node.AddAttribute(UnitTypeProperty, this.UnitType.ToString());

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

            this.Key = ParameterString.Parse(node.GetAttribute(KeyProperty, false));
            this.Duration = ParameterValue.Parse(node.GetAttribute(DurationProperty, false));
            // Unlike the other attributes, this one is read without the false flag, and Enum.Parse
            // throws on text that is not a member name.
            this.UnitType = (ComponentUnitType)Enum.Parse(typeof(ComponentUnitType), node.GetAttribute(UnitTypeProperty));
        }

        /// <summary>
        /// Serializes the object to a stream
        /// </summary>
        /// <param name="writer">The binary writer used for writing</param>
        /// <param name="mode">The ReadWriteMode, only serialize if it is in WriteToFile mode</param>
        public override void WriteToStream(BinaryWriter writer, ReadWriteMode mode)
        {
            base.WriteToStream(writer, mode);

            // Key, Duration, then UnitType as an int: this order must match ReadFromStream.
            if (mode == ReadWriteMode.WriteToFile)
            {
                this.Key.WriteToStream(writer, mode);
                this.Duration.WriteToStream(writer, mode);
                writer.Write((int)this.UnitType);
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
                this.Key.ReadFromStream(reader, mode);
                this.Duration.ReadFromStream(reader, mode);
                // The integer is cast straight back to the enum, so reordering enum members
                // changes what old binary data means.
                this.UnitType = (ComponentUnitType)reader.ReadInt32();
            }
        }

        /// <summary>
        /// Creates a deep copy of this object
        /// </summary>
        /// <returns>The cloned object</returns>
        public override BaseTargetApply Clone()
        {
            var newObject = base.Clone() as RememberUnitApply;

            newObject.Key = this.Key.Clone() as ParameterString;
            newObject.Duration = this.Duration.Clone() as ParameterValue;
            // UnitType is an enum value, so plain assignment copies it.
            newObject.UnitType = this.UnitType;

            return newObject;
        }
    }
}
