/*
 * Holds one boolean skill flag: its type, its value and the skill level it applies to, added to
 * whatever BaseSkillValue stores. Each field can be saved and loaded as XML attributes or through
 * a binary stream, with the base class handled first both ways. The XML methods act only in Save
 * mode and the stream methods only in Write mode.
 */
#region === USINGS ===

using System.Globalization;
using Delta.Utilities;
using Delta.Utilities.Xml;

using SoulcraftArena.Entities.Units;
using SoulcraftArenaServerDatatypes;
using System.IO;

#endregion

namespace SoulcraftArena.Skills
{
    public class SkillBoolean : BaseSkillValue
    {
        #region === PROPERTIES ===


        #region === TYPE ===

        public SkillBooleanType Type { get; set; }

        private const string TypeProperty = "Type";

        #endregion

        #region === VALUE ===

        public bool Value { get; set; }

        private const string ValueProperty = "Value";

        #endregion

        #region === LEVEL ===

        public int Level { get; set; }

        private const string LevelProperty = "Level";

        #endregion

        #endregion

        #region === XML ===

        public override XmlNode SaveToXml(XmlNode parentNode, XmlInfo info)
        {
            XmlNode determineLevelNode = base.SaveToXml(parentNode, info);

            if (info.Mode == LoadSaveMode.Save)
            {
                // Level is written with the invariant culture, so files read back the same under
                // any locale. Type and Value are written as their names, which LoadFromXml parses
                // back.
                NumberFormatInfo nfi = CultureInfo.InvariantCulture.NumberFormat;

                determineLevelNode.AddAttribute(TypeProperty, Type.ToString());
                determineLevelNode.AddAttribute(ValueProperty, Value.ToString());
                determineLevelNode.AddAttribute(LevelProperty, Level.ToString(nfi));
            }

            return determineLevelNode;
        }

        public override void LoadFromXml(XmlNode node, XmlInfo info)
        {
            base.LoadFromXml(node, info);

            if (info.Mode == LoadSaveMode.Save)
            {
                NumberFormatInfo nfi = CultureInfo.InvariantCulture.NumberFormat;

                // Enum.Parse, bool.Parse and int.Parse throw if an attribute holds an unknown name
                // or a malformed value.
                Type = (SkillBooleanType)System.Enum.Parse(typeof(SkillBooleanType), node.GetAttribute(TypeProperty, false));
                Value = bool.Parse(node.GetAttribute(ValueProperty, false));
                Level = int.Parse(node.GetAttribute(LevelProperty, false), nfi);
            }
        }

        public override void WriteToStream(BinaryWriter writer, ReadWriteMode mode)
        {
            base.WriteToStream(writer, mode);

            if (mode == ReadWriteMode.Write)
            {
                // Type as an int, then Value, then Level: ReadFromStream must read them in this
                // exact order.
                writer.Write((int)Type);
                writer.Write(Value);
                writer.Write(Level);
            }
        }

        public override void ReadFromStream(BinaryReader reader, ReadWriteMode mode)
        {
            base.ReadFromStream(reader, mode);

            if (mode == ReadWriteMode.Write)
            {
                Type = (SkillBooleanType)reader.ReadInt32();
                Value = reader.ReadBoolean();
                Level = reader.ReadInt32();
            }
        }

        #endregion
    }
}
