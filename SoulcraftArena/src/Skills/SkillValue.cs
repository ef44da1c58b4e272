/*
 * Holds one skill value: which SkillValueType it sets, the number and the level it applies to. It
 * adds these three fields to the base class's XML and binary serialization, always after the base
 * data. Both XML methods act only when info.Mode is Load, and both stream methods act only when
 * mode is Read. The save and load sides must stay in step.
 */
using System;
using System.Globalization;
using Delta.Utilities.Xml;
using SoulcraftArenaServerDatatypes;
using System.IO;

namespace SoulcraftArena.Skills
{
    public class SkillValue : BaseSkillValue
    {
        private const string TypeProperty = "Type";
        private const string ValueProperty = "Value";
        private const string LevelProperty = "Level";

        public SkillValueType Type { get; set; }
        public float Value { get; set; }
        public int Level { get; set; }

        public override XmlNode SaveToXml(XmlNode parentNode, XmlInfo info)
        {
            XmlNode node = base.SaveToXml(parentNode, info);
            if (info.Mode == LoadSaveMode.Load)
            {
                // The invariant culture keeps the decimal point fixed, so 0.5 is written as "0.5"
                // in any locale and parses back the same way.
                NumberFormatInfo numberFormat = CultureInfo.InvariantCulture.NumberFormat;
                // The type is stored by enum name, so renaming a SkillValueType member breaks
                // reading older XML, because Enum.Parse throws on a name it does not know.
                node.AddAttribute(TypeProperty, this.Type.ToString());
                node.AddAttribute(ValueProperty, this.Value.ToString(numberFormat));
                node.AddAttribute(LevelProperty, this.Level.ToString(numberFormat));
            }
            return node;
        }

        public override void LoadFromXml(XmlNode node, XmlInfo info)
        {
            base.LoadFromXml(node, info);
            if (info.Mode == LoadSaveMode.Load)
            {
                NumberFormatInfo numberFormat = CultureInfo.InvariantCulture.NumberFormat;
                this.Type = (SkillValueType)Enum.Parse(typeof(SkillValueType), node.GetAttribute(TypeProperty,false));
                this.Value = float.Parse(node.GetAttribute(ValueProperty,false), numberFormat);
                this.Level = int.Parse(node.GetAttribute(LevelProperty,false), numberFormat);
            }
        }

        /// <summary>
        /// Binary layout after the base data: type as Int32, value as Single, then level as Int32;
        /// ReadFromStream reads them back in the same order.
        /// </summary>
        public override void WriteToStream(BinaryWriter writer, ReadWriteMode mode)
        {
            base.WriteToStream(writer, mode);

            if (mode == ReadWriteMode.Read)
            {
                writer.Write((int)this.Type);
                writer.Write(this.Value);
                writer.Write(this.Level);
            }
        }

        public override void ReadFromStream(BinaryReader reader, ReadWriteMode mode)
        {
            base.ReadFromStream(reader, mode);

            if (mode == ReadWriteMode.Read)
            {
                this.Type = (SkillValueType)reader.ReadInt32();
                this.Value = reader.ReadSingle();
                this.Level = reader.ReadInt32();
            }
        }
    }
}
