#region Using Statements

using System;
using System.IO;

using Delta.Utilities.Xml;

using SoulcraftArena.Components;
using SoulcraftArena.Level;

using SoulcraftArenaServerDatatypes;

#endregion

namespace SoulcraftArena.AttributeModifiers
{
    /// <summary>
    /// A buff condition that checks a <see cref="VisibilityType"/>.
    /// </summary>
    public class BuffConditionVisibilityType : BaseBuffConditionValue
    {
        #region Constants

        private const string ValueProperty = "Value";

        #endregion

        #region Fields

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        /// <value>The value.</value>
        public VisibilityType Value
        {
            get;
            set;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Checks whether the condition is fulfilled.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="value">The value.</param>
        /// <param name="checkType">Type of the check.</param>
        /// <returns></returns>
        public override bool Fulfills<T>(T value, CheckType checkType)
        {
            // Only an exact VisibilityType with an Equals check can match; anything else returns
            // false.
            if (!(value is VisibilityType) || checkType != CheckType.Equals) return false;

            // Compares the underlying integers of the boxed value and Value.
            return Convert.ToInt32(value) == (int)Value;
        }

        /// <summary>
        /// Save to xml
        /// </summary>
        /// <param name="parentNode">The node.</param>
        /// <param name="info">The XmlInfo.</param>
        public override XmlNode SaveToXml(XmlNode parentNode, XmlInfo info)
        {
            XmlNode node = base.SaveToXml(parentNode, info);

            // Saved by enum name, so renaming a VisibilityType member breaks loading of existing
            // XML.
            node.AddAttribute(ValueProperty, Value.ToString());

            return node;
        }

        /// <summary>
        /// Handle data in XmlNode.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <param name="info">The paths.</param>
        public override void LoadFromXml(XmlNode node, XmlInfo info)
        {
            base.LoadFromXml(node, info);

            // Enum.Parse throws when the attribute holds a name that VisibilityType does not
            // define.
            Value = (VisibilityType)Enum.Parse(typeof(VisibilityType), node.GetAttribute(ValueProperty, false));
        }

        /// <summary>
        /// Writes the properties to the binary writer.
        /// </summary>
        /// <param name="writer">The binary writer.</param>
        /// <param name="mode">The mode of the writer.</param>
        public override void WriteToStream(BinaryWriter writer, ReadWriteMode mode)
        {
            base.WriteToStream(writer, mode);

            // Only Permanent mode carries Value; ReadFromStream mirrors this condition.
            if (mode == ReadWriteMode.Permanent)
            {
                writer.Write((int)Value);
            }
        }

        /// <summary>
        /// Reads the properties from the binary reader.
        /// </summary>
        /// <param name="reader">The binary reader.</param>
        /// <param name="mode">The mode of the reader.</param>
        public override void ReadFromStream(BinaryReader reader, ReadWriteMode mode)
        {
            base.ReadFromStream(reader, mode);

            if (mode == ReadWriteMode.Permanent)
            {
                // The cast accepts any int, including values outside the defined VisibilityType
                // members.
                Value = (VisibilityType)reader.ReadInt32();
            }
        }

        /// <summary>
        /// Clones this instance.
        /// </summary>
        /// <returns></returns>
        public override BaseBuffConditionValue Clone()
        {
            BuffConditionVisibilityType clone = base.Clone() as BuffConditionVisibilityType;
            // Value is a plain enum, so assigning it gives the clone its own copy.
            clone.Value = Value;

            return clone;
        }

        #endregion

        #region Private Methods

        #endregion
    }
}
