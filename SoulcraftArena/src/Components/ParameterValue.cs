/*
 * Holds a float setting with a per-level increment, as either a literal or a reference resolved on
 * read. Parse keeps text starting with '!' or '$' as the Name and parses anything else as an
 * invariant-culture float. GetValue reads the caster's stat named after '!', asks the component
 * properties about a '$' name, or returns the literal. Value and PerLevel go to XML only in Static
 * mode and to streams only in Global mode.
 */
using System;
using System.Globalization;
using System.IO;
using Delta.Utilities.Datatypes;
using Delta.Utilities.Xml;
using SoulcraftArena.Entities.Units;
using SoulcraftArenaServerDatatypes;

namespace SoulcraftArena.Components
{
    public class ParameterValue : BaseParameter
    {
        private const string ValueProperty = "Value";
        private const string PerLevelProperty = "PerLevel";
        
        public float Value { get; set; }
        public float PerLevel { get; set; }

        public override string ValueString
        {
            get
            {
                return base.ValueString;
            }
        }

        public static ParameterValue Parse(string s)
        {
            var parameterValue = new ParameterValue();
            if (s.StartsWith("!") || s.StartsWith("$"))
            {
                parameterValue.Name = s;
            }
            else
            {
                parameterValue.Name = "";
                // The invariant culture makes '.' the decimal separator, so "0.25" parses to 0.25
                // under any locale. Text that is not a number throws FormatException.
                parameterValue.Value = float.Parse(s, CultureInfo.InvariantCulture.NumberFormat);
            }
            return parameterValue;
        }

        public static implicit operator ParameterValue(string s)
        {
            return ParameterValue.Parse(s);
        }

        /// <summary>
        /// Lets a float be assigned directly, as a literal with an empty Name.
        /// </summary>
        public static implicit operator ParameterValue(float value)
        {
            var parameterValue = new ParameterValue();
            parameterValue.Name = "";
            parameterValue.Value = value;
            return parameterValue;
        }

        public float GetValue(ComponentProperties componentProperties, float defaultValue)
        {
            return GetValue(this, componentProperties, defaultValue);
        }

        public static float GetValue(ParameterValue parameterValue, ComponentProperties componentProperties, float defaultValue = 0)
        {
            if (parameterValue.Name.StartsWith("!"))
            {
                BaseUnit unit = componentProperties.GetUnit(ComponentUnitType.Caster);
                if (unit != null)
                {
                    // The text after '!' must name a StatType member, or Enum.Parse throws
                    // ArgumentException. The caster's current value for that stat is returned.
                    StatType statType = (StatType)Enum.Parse(typeof(StatType), parameterValue.Name.Substring(1, parameterValue.Name.Length - 1));
                    return unit.StatProperties.GetStat(statType);
                }
                // With no caster, a '!' reference yields 0 rather than defaultValue.
                return 0;
            }
            else if (parameterValue.Name.StartsWith("$"))
            {
                // defaultValue reaches only this lookup; the literal and '!' paths never use it.
                return componentProperties.GetParameterValue(parameterValue.Name, defaultValue);
            }
            return parameterValue.Value;
        }

        public override string GetShownValue(int skillLevel, int playerLevel)
        {
            // Example: Value 1.5, PerLevel 0.5 and playerLevel 4 show 3.5. GetValue never adds
            // PerLevel.
            return (Value + PerLevel * playerLevel).ToString();
        }

        public override XmlNode SaveToXml(XmlNode parentNode, XmlInfo info)
        {
            var node = base.SaveToXml(parentNode, info);
            NumberFormatInfo numberInfo = CultureInfo.InvariantCulture.NumberFormat;

            if (info.Mode == LoadSaveMode.Static)
            {
                // Invariant formatting keeps the text readable by the invariant float.Parse in
                // LoadFromXml.
                node.AddAttribute(ValueProperty, Value.ToString(numberInfo));
                node.AddAttribute(PerLevelProperty, PerLevel.ToString(numberInfo));
            }

            return node;
        }

        public override void LoadFromXml(XmlNode node, XmlInfo info)
        {
            base.LoadFromXml(node, info);
            NumberFormatInfo numberInfo = CultureInfo.InvariantCulture.NumberFormat;

            if (info.Mode == LoadSaveMode.Static)
            {
                Value = float.Parse(node.GetAttribute(ValueProperty, false), numberInfo);
                PerLevel = float.Parse(node.GetAttribute(PerLevelProperty, false), numberInfo);
            }
        }

        public override void WriteToStream(BinaryWriter writer, ReadWriteMode mode)
        {
            base.WriteToStream(writer, mode);

            if (mode == ReadWriteMode.Global)
            {
                // Value and then PerLevel, each written as a 4-byte float. ReadFromStream must
                // read them in this order.
                writer.Write(Value);
                writer.Write(PerLevel);
            }
        }

        public override void ReadFromStream(BinaryReader reader, ReadWriteMode mode)
        {
            base.ReadFromStream(reader, mode);

            if (mode == ReadWriteMode.Global)
            {
                Value = reader.ReadSingle();
                PerLevel = reader.ReadSingle();
            }
        }

        public override BaseParameter Clone()
        {
            // The base copy is followed by both numbers, so the clone resolves and shows the same
            // way as the original.
            var parameter = base.Clone() as ParameterValue;
            parameter.Value = Value;
            parameter.PerLevel = PerLevel;

            return parameter;
        }

        public override string ToString()
        {
            // References return their name and literals return their invariant number, matching
            // what Parse accepts.
            if (Name.StartsWith("$") || Name.StartsWith("!"))
            {
                return Name;
            }
            return Value.ToString(CultureInfo.InvariantCulture.NumberFormat);
        }
    }
}
