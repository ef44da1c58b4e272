/*
 * Float condition value that supports equality and ordering checks against a float input. It is
 * saved to XML in the invariant culture and, in Full stream mode, as a single. Clone copies Value
 * onto a blank instance built by the base.
 */
using Delta.Utilities.Xml;
using SoulcraftArena.Components;
using System;
using System.Globalization;
using System.IO;
using Delta.Utilities;
using SoulcraftArenaServerDatatypes;

namespace SoulcraftArena.AttributeModifiers
{
    public class BuffConditionFloat : BaseBuffConditionValue
    {
        const string ValueProperty = "Value";

        public float Value
        {
            get;
            set;
        }

        public override bool Fulfills<T>(T value, CheckType checkType)
        {
            // Only a float passes; a double or int input returns false even when it is numerically
            // equal.
            if(!(value is float))
            {
                return false;
            }

            float val = Convert.ToSingle(value);

            switch(checkType)
            {
                // float.Equals compares exactly, with no tolerance, and unlike == it treats NaN as
                // equal to NaN.
                case CheckType.Equals: return val.Equals(this.Value);
                // The input is on the left: with Value 0.5, an input of 0.3 passes LessThan and
                // fails MoreThan, and 0.5 fails both.
                case CheckType.LessThan: return val < this.Value;
                case CheckType.MoreThan: return val > this.Value;
                default: return false;
            }
        }

        // Saving

        public override XmlNode SaveToXml(XmlNode parentNode, XmlInfo info)
        {
            XmlNode node = base.SaveToXml(parentNode, info);

            // The invariant culture fixes the decimal point, so 0.5 is written as "0.5" and never
            // as "0,5", and float.Parse in LoadFromXml reads it on any locale.
            node.AddAttribute(ValueProperty, this.Value.ToString(CultureInfo.InvariantCulture.NumberFormat));

            return node;
        }

        // Loading

        public override void LoadFromXml(XmlNode node, XmlInfo info)
        {
            base.LoadFromXml(node, info);

            this.Value = float.Parse(node.GetAttribute(ValueProperty), CultureInfo.InvariantCulture.NumberFormat);
        }

        // Networking

        public override void WriteToStream(BinaryWriter writer, ReadWriteMode mode)
        {
            base.WriteToStream(writer, mode);
            if(mode == ReadWriteMode.Full)
            {
                writer.Write(this.Value);
            }
        }

        public override void ReadFromStream(BinaryReader reader, ReadWriteMode mode)
        {
            base.ReadFromStream(reader, mode);
            if(mode == ReadWriteMode.Full)
            {
                this.Value = reader.ReadSingle();
            }
        }

        public override BaseBuffConditionValue Clone()
        {
            BuffConditionFloat clone = base.Clone() as BuffConditionFloat;

            clone.Value = this.Value;

            return clone;
        }
    }
}
