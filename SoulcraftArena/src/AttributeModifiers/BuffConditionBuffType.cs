/*
 * Condition value holding a BuffType that matches only an equal BuffType under CheckType.Equals.
 * The XML form stores the enum member's name and the stream form stores its integer. Renaming
 * members therefore breaks saved XML, and renumbering them breaks stream data.
 */
using Delta.Utilities.Xml;
using SoulcraftArena.Components;
using SoulcraftArena.Entities.Units;
using System;
using System.IO;
using Delta.Utilities;
using SoulcraftArenaServerDatatypes;

namespace SoulcraftArena.AttributeModifiers
{
    public class BuffConditionBuffType : BaseBuffConditionValue
    {
        const string ValueProperty = "Value";

        public BuffType Value
        {
            get;
            set;
        }

        public override bool Fulfills<T>(T value, CheckType checkType)
        {
            // Inputs of any other type, including plain integers, return false before any
            // comparison.
            if (!(value is BuffType))
            {
                return false;
            }

            if (checkType != CheckType.Equals)
            {
                return false;
            }

            // Both sides are compared as their underlying integers; Convert.ToInt32 accepts the
            // boxed enum because enums implement IConvertible.
            int val = Convert.ToInt32(value);

            return val == (int)this.Value;
        }

        // Saving

        public override XmlNode SaveToXml(XmlNode parentNode, XmlInfo info)
        {
            XmlNode node = base.SaveToXml(parentNode, info);

            node.AddAttribute(ValueProperty, this.Value.ToString());

            return node;
        }

        // Loading

        public override void LoadFromXml(XmlNode node, XmlInfo info)
        {
            base.LoadFromXml(node, info);

            // Enum.Parse throws when the attribute holds a name that BuffType does not define.
            this.Value = (BuffType)Enum.Parse(typeof(BuffType), node.GetAttribute(ValueProperty));
        }

        // Networking

        public override void WriteToStream(BinaryWriter writer, ReadWriteMode mode)
        {
            base.WriteToStream(writer, mode);
            if(mode == ReadWriteMode.Full)
            {
                // Sent as an int and read back with ReadInt32 only in Full mode, so writer and
                // reader must use the same mode.
                writer.Write((int)this.Value);
            }
        }

        public override void ReadFromStream(BinaryReader reader, ReadWriteMode mode)
        {
            base.ReadFromStream(reader, mode);
            if(mode == ReadWriteMode.Full)
            {
                this.Value = (BuffType)reader.ReadInt32();
            }
        }

        public override BaseBuffConditionValue Clone()
        {
            BuffConditionBuffType clone = base.Clone() as BuffConditionBuffType;

            clone.Value = this.Value;

            return clone;
        }
    }
}
