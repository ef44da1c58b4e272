/*
 * Extends the localized stat line by scaling a numeric value: after resolving Value against the
 * parent skill's parameters as the base class does, it multiplies any number it can parse by
 * Multiplier, and persists that factor after the inherited strings in XML, the stream and Clone.
 */
using System.Globalization;
using Delta.Utilities.Xml;
using Delta.Utilities.Datatypes;
using Delta.UserInterface.I18n;
using SoulcraftArenaServerDatatypes;
using System.IO;

namespace SoulcraftArena.Skills
{
    public class ShownLocaStatMultiplier : ShownLocaStat
    {
        private const string MultiplierProperty = "Multiplier";

        public float Multiplier { get; set; }

        public ShownLocaStatMultiplier()
        {

        }

        public override string GetShownValue(int skillLevel, int playerLevel)
        {
            string prefix = Localization.Get(Prefix);
            string suffix = Localization.Get(Suffix);

            // Without a parent skill the multiplier is not applied and Value is shown unchanged.
            if(ParentSkill == null)
            {
                return prefix + " " + Value + " " + suffix;
            }

            string shownValue = Value;

            if(ParentSkill.Parameters[skillLevel].ContainsKey(Value))
            {
                // This is a real skill value.
                shownValue = ParentSkill.Parameters[skillLevel][Value].GetShownValue(skillLevel, playerLevel);
            }

            NumberFormatInfo format = CultureInfo.InvariantCulture.NumberFormat;
            float parsedValue;

            // The shown value is parsed with invariant culture; e.g. "12" with Multiplier 1.5
            // gives 18, while text that is not a number, such as "high", skips the multiplication
            // and is shown as it came.
            if(float.TryParse(shownValue, NumberStyles.Float, format, out parsedValue))
            {
                float boostedValue = parsedValue * Multiplier;
                return prefix + " " + boostedValue.ToString() + " " + suffix;
            }
            
            return prefix + " " + shownValue + " " + suffix;
        }

        public override XmlNode SaveToXml(XmlNode parentNode, XmlInfo info)
        {
            XmlNode node = base.SaveToXml(parentNode, info);

            if(info.Mode == LoadSaveMode.LocalSave)
            {
                NumberFormatInfo numFormat = CultureInfo.InvariantCulture.NumberFormat;

                node.AddAttribute(MultiplierProperty, Multiplier.ToString(numFormat));
            }

            return node;
        }

        public override void LoadFromXml(XmlNode node, XmlInfo info)
        {
            base.LoadFromXml(node, info);
            
            if(info.Mode == LoadSaveMode.LocalSave)
            {
                NumberFormatInfo numFormat = CultureInfo.InvariantCulture.NumberFormat;

                // float.Parse throws if the Multiplier attribute is missing or not a number in
                // invariant format.
                Multiplier = float.Parse(node.GetAttribute(MultiplierProperty), numFormat);
            }
        }

        public override void WriteToStream(BinaryWriter writer, ReadWriteMode mode)
        {
            base.WriteToStream(writer, mode);
            
            if(mode == ReadWriteMode.Read)
            {
                // Multiplier follows the inherited four strings in the stream, so ReadFromStream
                // reads it after base.ReadFromStream.
                writer.Write(Multiplier);
            }
        }

        public override void ReadFromStream(BinaryReader reader, ReadWriteMode mode)
        {
            base.ReadFromStream(reader, mode);
            
            if(mode == ReadWriteMode.Read)
            {
                Multiplier = reader.ReadSingle();
            }
        }

        public override BaseShownStat Clone()
        {
            // The base clone already copies the four strings into a new ShownLocaStatMultiplier,
            // so only Multiplier is left.
            ShownLocaStatMultiplier stat = base.Clone() as ShownLocaStatMultiplier;
            stat.Multiplier = Multiplier;
            return stat;
        }
    }
}
