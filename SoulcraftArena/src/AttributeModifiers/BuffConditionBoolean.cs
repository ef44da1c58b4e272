/*
 * Boolean condition value that matches only when asked for equality against a bool. Its Value
 * travels through an XML attribute and, in Full stream mode only, through one bool written to the
 * stream. Clone copies Value onto the blank instance that the base creates.
 */
using Delta.Utilities.Xml;
using SoulcraftArena.Components;
using System;
using System.IO;
using Delta.Utilities;
using SoulcraftArenaServerDatatypes;

namespace SoulcraftArena.AttributeModifiers
{
    public class BuffConditionBoolean : BaseBuffConditionValue
    {
        const string ValueProperty = "Value";

        public bool Value
        {
            get;
            set;
        }

        public override bool Fulfills<T>(T value, CheckType checkType)
        {
            // An input of any other type never matches, even one that Convert.ToBoolean could
            // convert.
            if(!(value is bool))
            {
                return false;
            }

            // Only CheckType.Equals can succeed; LessThan, MoreThan and any other check type
            // return false.
            if(checkType != CheckType.Equals)
            {
                return false;
            }

            bool val = Convert.ToBoolean(value);

            return this.Value == val;
        }

        // Saving

        public override XmlNode SaveToXml(XmlNode parentNode, XmlInfo info)
        {
            XmlNode node = base.SaveToXml(parentNode, info);

            // Written as "True" or "False", which bool.Parse in LoadFromXml reads back.
            node.AddAttribute(ValueProperty, this.Value.ToString());

            return node;
        }

        // Loading

        public override void LoadFromXml(XmlNode node, XmlInfo info)
        {
            base.LoadFromXml(node, info);

            this.Value = bool.Parse(node.GetAttribute(ValueProperty));
        }

        // Networking

        public override void WriteToStream(BinaryWriter writer, ReadWriteMode mode)
        {
            base.WriteToStream(writer, mode);
            // Only Full mode carries the value, and ReadFromStream checks the same mode, so writer
            // and reader stay aligned in the stream.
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
                this.Value = reader.ReadBoolean();
            }
        }

        public override BaseBuffConditionValue Clone()
        {
            // base.Clone has already built an instance of this runtime type, so the cast yields
            // this class and only Value is left to copy.
            BuffConditionBoolean clone = base.Clone() as BuffConditionBoolean;

            clone.Value = this.Value;

            return clone;
        }
    }
}
