#region Using Statements

using System;
using System.IO;

using Delta.Utilities.Xml;

using SoulcraftArena.Components;

using SoulcraftArenaServerDatatypes;

#endregion

namespace SoulcraftArena.AttributeModifiers
{
    /// <summary>
    /// A buff condition that checks a string.
    /// </summary>
    public class BuffConditionString : BaseBuffConditionValue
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
        public string Value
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
            // A null value is not a string, so it never matches, even when Value is null.
            if (!(value is string) || checkType != CheckType.Equals) return false;

            // Ordinal, case-sensitive comparison: "Fire" does not match "fire".
            return Convert.ToString(value).Equals(Value);
        }

        /// <summary>
        /// Save to xml
        /// </summary>
        /// <param name="parentNode">The node.</param>
        /// <param name="info">The XmlInfo.</param>
        public override XmlNode SaveToXml(XmlNode parentNode, XmlInfo info)
        {
            XmlNode node = base.SaveToXml(parentNode, info);

            node.AddAttribute(ValueProperty, Value);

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

            // Uses the default GetAttribute overload, unlike the enum conditions, which pass
            // false.
            Value = node.GetAttribute(ValueProperty);
        }

        /// <summary>
        /// Writes the properties to the binary writer.
        /// </summary>
        /// <param name="writer">The binary writer.</param>
        /// <param name="mode">The mode of the writer.</param>
        public override void WriteToStream(BinaryWriter writer, ReadWriteMode mode)
        {
            base.WriteToStream(writer, mode);

            // Only Permanent mode carries Value; the read side checks the same condition, so the
            // streams stay aligned.
            if (mode == ReadWriteMode.Permanent)
            {
                // BinaryWriter.Write(string) throws on null, so Value must be set before a
                // Permanent write.
                writer.Write(Value);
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
                // Reads the length-prefixed string that BinaryWriter.Write(string) produced.
                Value = reader.ReadString();
            }
        }

        /// <summary>
        /// Clones this instance.
        /// </summary>
        /// <returns></returns>
        public override BaseBuffConditionValue Clone()
        {
            BuffConditionString clone = base.Clone() as BuffConditionString;
            clone.Value = Value;

            return clone;
        }

        #endregion

        #region Private Methods

        #endregion
    }
}
