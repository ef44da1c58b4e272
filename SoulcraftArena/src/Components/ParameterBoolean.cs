/*
 * Holds a boolean setting that is either a literal or a reference resolved when read. Parse keeps
 * text starting with '!' or '$' as the Name and parses anything else with Boolean.Parse. GetValue
 * checks the caster for the buff named after '!', asks the component properties about a '$' name,
 * or returns the literal. The literal goes to XML only in Static mode and to streams only in
 * Global mode, and ToString returns text that Parse accepts.
 */
using System;
using System.IO;
using Delta.Utilities.Datatypes;
using Delta.Utilities.Xml;
using SoulcraftArena.Entities.Units;
using SoulcraftArenaServerDatatypes;

namespace SoulcraftArena.Components
{
    public class ParameterBoolean : BaseParameter
    {
        private const string ValueProperty = "Value";
        
        public bool Value { get; set; }
        
        public static ParameterBoolean Parse(string s)
        {
            var parameterValue = new ParameterBoolean();
            // Example: "$Flag" is kept as a name, "true" and "False" become literals, and any
            // other text makes Boolean.Parse throw FormatException.
            if (s.StartsWith("!") || s.StartsWith("$"))
            {
                parameterValue.Name = s;
            }
            else
            {
                // An empty Name sends GetValue and ToString down the literal path.
                parameterValue.Name = "";
                parameterValue.Value = Boolean.Parse(s);
            }
            return parameterValue;
        }

        /// <summary>
        /// Lets a string be assigned directly. It goes through Parse, with the same rules and
        /// exceptions.
        /// </summary>
        public static implicit operator ParameterBoolean(string s)
        {
            return ParameterBoolean.Parse(s);
        }

        public static implicit operator ParameterBoolean(bool value)
        {
            return new ParameterBoolean()
            {
                Name = "",
                Value = value
            };
        }

        public bool GetValue(ComponentProperties componentProperties, bool defaultValue)
        {
            return GetValue(this, componentProperties, defaultValue);
        }

        public static bool GetValue(ParameterBoolean parameterValue, ComponentProperties componentProperties, bool defaultValue = false)
        {
            // The text after '!' must name a BuffType member, or Enum.Parse throws
            // ArgumentException. With no caster the result is false, not defaultValue.
            if (parameterValue.Name.StartsWith("!"))
            {
                BaseUnit unit = componentProperties.GetUnit(ComponentUnitType.Caster);
                if (unit != null)
                {
                    BuffType buffType = (BuffType)Enum.Parse(typeof(BuffType), parameterValue.Name.Substring(1, parameterValue.Name.Length - 1));
                    return unit.StatProperties.HasBuff(buffType);
                }
                return false;
            }
            else if (parameterValue.Name.StartsWith("$"))
            {
                // defaultValue reaches only this '$' lookup; the literal and '!' paths ignore it.
                return componentProperties.GetParameterBoolean(parameterValue.Name, defaultValue);
            }
            // Any other Name, including an empty one, returns the stored literal.
            return parameterValue.Value;
        }

        public override string GetShownValue(int skillLevel, int playerLevel)
        {
            // Shows the literal even when the parameter is a reference, whatever the levels passed
            // in.
            return Value.ToString();
        }

        public override XmlNode SaveToXml(XmlNode parentNode, XmlInfo info)
        {
            var node = base.SaveToXml(parentNode, info);

            // Only Static mode stores the literal; other modes write only what the base writes.
            if (info.Mode == LoadSaveMode.Static)
            {
                node.AddAttribute(ValueProperty, Value.ToString());
            }

            return node;
        }

        public override void LoadFromXml(XmlNode node, XmlInfo info)
        {
            base.LoadFromXml(node, info);

            if (info.Mode == LoadSaveMode.Static)
            {
                Value = Boolean.Parse(node.GetAttribute(ValueProperty, false));
            }
        }

        public override void WriteToStream(BinaryWriter writer, ReadWriteMode mode)
        {
            base.WriteToStream(writer, mode);

            // Written after the base data, and ReadFromStream reads it back in the same order and
            // mode.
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
                Value = reader.ReadBoolean();
            }
        }

        public override BaseParameter Clone()
        {
            var parameter = base.Clone() as ParameterBoolean;
            parameter.Value = Value;
            
            return parameter;
        }

        public override string ToString()
        {
            // Returning the name for references lets Parse rebuild the same parameter from this
            // text.
            if (Name.StartsWith("$") || Name.StartsWith("!"))
            {
                return Name;
            }
            return Value.ToString();
        }
    }
}
