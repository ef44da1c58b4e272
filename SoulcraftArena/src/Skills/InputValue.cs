/*
 * Pairs an InputValueType with a float and persists both, as Type and Value attributes in
 * local-save XML and as an int followed by a float in the binary stream.
 */
using System.Globalization;
using Delta.Utilities.Xml;
using SoulcraftArenaServerDatatypes;
using System.IO;

namespace SoulcraftArena.Skills
{
    public class InputValue : IXmlSavable, INetworkData
    {
        public const string InputValueKeyword = "InputValue";
        public const string TypeProperty = "Type";
        public const string ValueProperty = "Value";

        public InputValueType Type { get; set; }
        public float Value { get; set; }
        
        public void SetIdentifier(int identifier)
        {
            // This is no network object.
        }

        public int GetIdentifier(bool tellIfIdentifierNeeded)
        {
            // This is no network object.
            return -1;
        }

        public XmlNode SaveToXml(XmlNode parentNode, XmlInfo info)
        {
            XmlNode node = info.SaveToXml(parentNode, InputValueKeyword, this);

            if (info.Mode == LoadSaveMode.LocalSave)
            {
                // Invariant culture keeps the decimal point fixed, so 1.5 is written as "1.5" on
                // any machine and parses back the same in LoadFromXml.
                NumberFormatInfo numFormat = CultureInfo.InvariantCulture.NumberFormat;

                node.AddAttribute(TypeProperty, Type.ToString());
                node.AddAttribute(ValueProperty, Value.ToString(numFormat));
            }

            return node;
        }

        public void LoadFromXml(XmlNode node, XmlInfo info)
        {
            if (info.Mode == LoadSaveMode.LocalSave)
            {
                NumberFormatInfo numFormat = CultureInfo.InvariantCulture.NumberFormat;

                // Enum.Parse throws if the attribute holds a name that is not an InputValueType
                // member.
                Type = (InputValueType)System.Enum.Parse(typeof(InputValueType), node.GetAttribute(TypeProperty));
                Value = float.Parse(node.GetAttribute(ValueProperty), numFormat);
            }
        }

        public void WriteToStream(BinaryWriter writer, ReadWriteMode mode)
        {
            // Writing happens only in ReadWriteMode.Read, the same mode ReadFromStream checks; the
            // order, type as int then value as float, must match it.
            if(mode == ReadWriteMode.Read)
            {
                writer.Write((int)Type);
                writer.Write(Value);
            }
        }

        public void ReadFromStream(BinaryReader reader, ReadWriteMode mode)
        {
            if(mode == ReadWriteMode.Read)
            {
                Type = (InputValueType)reader.ReadInt32();
                Value = reader.ReadSingle();
            }
        }
    }
}
