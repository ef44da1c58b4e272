/*
 * Holds an integer setting with a per-level increment, as either a literal or a '$' reference
 * looked up in the component properties. Parse accepts only '$' names and otherwise uses
 * invariant-culture int.Parse; there is no '!' stat form as in the other parameter kinds. GetValue
 * returns the looked-up or literal Value, and PerLevel feeds only the shown value. Both numbers go
 * to XML only in Static mode and to streams only in Global mode.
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
    public class ParameterInteger : BaseParameter
    {
        private const string ValueProperty = "Value";
        private const string PerLevelProperty = "PerLevel";
        
        public int Value { get; set; }
        public int PerLevel { get; set; }
        
        public static ParameterInteger Parse(string s)
        {
            var parameterValue = new ParameterInteger();
            // A leading '!' is not treated as a reference here, so such text reaches int.Parse and
            // throws FormatException.
            if (s.StartsWith("$"))
            {
                parameterValue.Name = s;
            }
            else
            {
                parameterValue.Name = "";
                // The invariant culture makes parsing independent of the machine's locale. Text
                // outside the Int32 range throws OverflowException.
                parameterValue.Value = int.Parse(s, CultureInfo.InvariantCulture.NumberFormat);
            }
            return parameterValue;
        }

        public static implicit operator ParameterInteger(string s)
        {
            return ParameterInteger.Parse(s);
        }

        public static implicit operator ParameterInteger(int value)
        {
            var parameterValue = new ParameterInteger();
            parameterValue.Name = "";
            parameterValue.Value = value;
            return parameterValue;
        }

        public static int GetValue(ParameterInteger parameterValue, ComponentProperties componentProperties, int defaultValue)
        {
            // defaultValue applies only to the '$' lookup, and PerLevel is not added here.
            if (parameterValue.Name.StartsWith("$"))
            {
                return componentProperties.GetParameterInteger(parameterValue.Name, defaultValue);
            }
            return parameterValue.Value;
        }

        public override string GetShownValue(int skillLevel, int playerLevel)
        {
            // Example: Value 10, PerLevel 2 and playerLevel 5 show "20"; skillLevel plays no part.
            return (Value + PerLevel * playerLevel).ToString();
        }

        public override XmlNode SaveToXml(XmlNode parentNode, XmlInfo info)
        {
            var node = base.SaveToXml(parentNode, info);
            NumberFormatInfo numberInfo = CultureInfo.InvariantCulture.NumberFormat;

            if (info.Mode == LoadSaveMode.Static)
            {
                // Invariant formatting pairs with the invariant int.Parse in LoadFromXml, so saved
                // files read back the same under any locale.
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
                Value = int.Parse(node.GetAttribute(ValueProperty, false), numberInfo);
                PerLevel = int.Parse(node.GetAttribute(PerLevelProperty, false), numberInfo);
            }
        }

        public override void WriteToStream(BinaryWriter writer, ReadWriteMode mode)
        {
            base.WriteToStream(writer, mode);

            if (mode == ReadWriteMode.Global)
            {
                // Value is written before PerLevel, and ReadFromStream must read them in that
                // order.
                writer.Write(Value);
                writer.Write(PerLevel);
            }
        }

        public override void ReadFromStream(BinaryReader reader, ReadWriteMode mode)
        {
            base.ReadFromStream(reader, mode);

            if (mode == ReadWriteMode.Global)
            {
                Value = reader.ReadInt32();
                PerLevel = reader.ReadInt32();
            }
        }

        public override BaseParameter Clone()
        {
            var parameter = base.Clone() as ParameterInteger;
            parameter.Value = Value;
            parameter.PerLevel = PerLevel;
            
            return parameter;
        }

        public override string ToString()
        {
            // References return their name and literals return the invariant number, the two forms
            // Parse accepts. PerLevel is not included.
            if (Name.StartsWith("$"))
            {
                return Name;
            }
            return Value.ToString(CultureInfo.InvariantCulture.NumberFormat);
        }
    }
}
