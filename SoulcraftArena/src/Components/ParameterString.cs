/*
 * Holds a text setting that is either a literal or a reference resolved on read. Parse keeps text
 * starting with '!' or '$' as the Name and treats any other text as the literal. GetValue asks the
 * caster's stat properties about a '!' name, asks the component properties about a '$' name, or
 * returns the literal. The literal goes to XML only in Static mode and to streams only in Global
 * mode.
 */
using System;
using System.IO;
using Delta.Utilities.Datatypes;
using Delta.Utilities.Xml;
using SoulcraftArena.Entities.Units;
using SoulcraftArenaServerDatatypes;

namespace SoulcraftArena.Components
{
    public class ParameterString : BaseParameter
    {
        private const string ValueProperty = "Value";

        public string Value { get; set; }

        public ParameterString()
        {
            // Starts as an empty string rather than null, so a fresh instance writes and shows an
            // empty string.
            Value = "";
        }

        public static ParameterString Parse(string s)
        {
            var parameterValue = new ParameterString();
            // Any text not starting with '!' or '$' is kept literally, including an empty string.
            if (s.StartsWith("!") || s.StartsWith("$"))
            {
                parameterValue.Name = s;
            }
            else
            {
                parameterValue.Name = "";
                parameterValue.Value = s;
            }
            return parameterValue;
        }

        public static implicit operator ParameterString(string s)
        {
            return ParameterString.Parse(s);
        }

        public static string GetValue(ParameterString parameterValue, ComponentProperties componentProperties, string defaultValue = "")
        {
            if (parameterValue.Name.StartsWith("!"))
            {
                BaseUnit unit = componentProperties.GetUnit(ComponentUnitType.Caster);
                if (unit != null)
                {
                    // The full name, '!' included, is passed on, whereas the numeric and boolean
                    // kinds strip it. With no caster, defaultValue is returned.
                    return unit.StatProperties.GetParameterString(parameterValue.Name, defaultValue);
                }
                else
                {
                    return defaultValue;
                }
            }
            else if (parameterValue.Name.StartsWith("$"))
            {
                return componentProperties.GetParameterString(parameterValue.Name, defaultValue);
            }
            // Literal path, also taken when Name is empty.
            return parameterValue.Value;
        }

        public override string GetShownValue(int skillLevel, int playerLevel)
        {
            // Shows the literal, whatever the reference name or the levels.
            return Value;
        }

        public override XmlNode SaveToXml(XmlNode parentNode, XmlInfo info)
        {
            var node = base.SaveToXml(parentNode, info);

            if (info.Mode == LoadSaveMode.Static)
            {
                node.AddAttribute(ValueProperty, Value);
            }

            return node;
        }

        public override void LoadFromXml(XmlNode node, XmlInfo info)
        {
            base.LoadFromXml(node, info);

            if (info.Mode == LoadSaveMode.Static)
            {
                Value = node.GetAttribute(ValueProperty, false);
            }
        }

        public override void WriteToStream(BinaryWriter writer, ReadWriteMode mode)
        {
            base.WriteToStream(writer, mode);

            if (mode == ReadWriteMode.Global)
            {
                writer.Write(Value);
            }
        }

        public override void ReadFromStream(BinaryReader reader, ReadWriteMode mode)
        {
            base.ReadFromStream(reader, mode);

            if (mode == ReadWriteMode.Global)
            {
                // ReadString expects the length-prefixed form that writer.Write produces in
                // WriteToStream.
                Value = reader.ReadString();
            }
        }

        public override BaseParameter Clone()
        {
            var parameter = base.Clone() as ParameterString;
            parameter.Value = Value;

            return parameter;
        }

        public override string ToString()
        {
            if (Name.StartsWith("$") || Name.StartsWith("!"))
            {
                // References return their name, so passing the result to Parse rebuilds the same
                // parameter.
                return Name;
            }
            return Value;
        }
    }
}
