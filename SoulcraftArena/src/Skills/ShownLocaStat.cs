/*
 * Shows a stat line of localized prefix and suffix text around a value string. When a parent skill
 * is set, the value string is first tried as a key into that skill's parameters for the requested
 * level, and the matching parameter's shown value replaces it; otherwise the raw string is shown.
 * The four strings travel through local-save XML, the binary stream and Clone.
 */
using System.Globalization;
using System.Linq;
using Delta.Utilities.Xml;
using Delta.Utilities.Datatypes;
using Delta.UserInterface.I18n;
using SoulcraftArenaServerDatatypes;
using System.IO;

namespace SoulcraftArena.Skills
{
    public class ShownLocaStat : BaseShownStat
    {
        private const string NameProperty = "Name";
        private const string ValueProperty = "Value";
        private const string PrefixProperty = "Prefix";
        private const string SuffixProperty = "Suffix";

        public string Name { get; set; }
        public string Prefix { get; set; }
        public string Value { get; set; }
        public string Suffix { get; set; }

        /// <summary>
        /// The label is the Name key passed through Localization.Get rather than Name itself.
        /// </summary>
        public override string ShownName { get { return Localization.Get(Name); } }

        public ShownLocaStat()
        {

        }

        public override string GetPreformattedValue(int skillLevel, int playerLevel)
        {
            // With a parent skill the preview is the full shown value; without one the base
            // returns "-".
            if(ParentSkill != null)
            {
                return GetShownValue(skillLevel, playerLevel);
            }

            return base.GetPreformattedValue(skillLevel, playerLevel);
        }

        public override string GetShownValue(int skillLevel, int playerLevel)
        {
            string prefix = Localization.Get(Prefix);
            string suffix = Localization.Get(Suffix);

            // If there is no skill set this won't work, just return the value here.
            if(ParentSkill == null)
            {
                // Without a parent skill there are no parameters to look up, so Value is shown as
                // literal text, e.g. localized prefix A, Value "10" and localized suffix B give "A
                // 10 B".
                return prefix + " " + Value + " " + suffix;
            }

            // Check whether this is a skill value from the parent skill.
            if(ParentSkill.Parameters[skillLevel].ContainsKey(Value))
            {
                // Value names a parameter of the parent skill at this level, so that parameter
                // formats its own shown value for the same skill and player level.
                string shownValue = ParentSkill.Parameters[skillLevel][Value].GetShownValue(skillLevel, playerLevel);
                return prefix + " " + shownValue + " " + suffix;
            }
            // Else just return the string value.
            else
            {
                // A Value that is not a parameter key at this level is shown as written.
                return prefix + " " + Value + " " + suffix;
            }
        }

        public override XmlNode SaveToXml(XmlNode parentNode, XmlInfo info)
        {
            XmlNode node = base.SaveToXml(parentNode, info);

            if(info.Mode == LoadSaveMode.LocalSave)
            {
                NumberFormatInfo numFormat = CultureInfo.InvariantCulture.NumberFormat;

                node.AddAttribute(NameProperty, Name);
                node.AddAttribute(PrefixProperty, Prefix);
                node.AddAttribute(SuffixProperty, Suffix);
                node.AddAttribute(ValueProperty, Value);
            }

            return node;
        }

        public override void LoadFromXml(XmlNode node, XmlInfo info)
        {
            base.LoadFromXml(node, info);
            
            if(info.Mode == LoadSaveMode.LocalSave)
            {
                NumberFormatInfo numFormat = CultureInfo.InvariantCulture.NumberFormat;

                Name = node.GetAttribute(NameProperty);
                Prefix = node.GetAttribute(PrefixProperty);
                Suffix = node.GetAttribute(SuffixProperty);
                Value = node.GetAttribute(ValueProperty);
            }
        }

        public override void WriteToStream(BinaryWriter writer, ReadWriteMode mode)
        {
            base.WriteToStream(writer, mode);
            
            if(mode == ReadWriteMode.Read)
            {
                // The four strings are written in the order Name, Prefix, Suffix, Value, which
                // ReadFromStream reads back in the same order; both act only in
                // ReadWriteMode.Read.
                writer.Write(Name);
                writer.Write(Prefix);
                writer.Write(Suffix);
                writer.Write(Value);
            }
        }

        public override void ReadFromStream(BinaryReader reader, ReadWriteMode mode)
        {
            base.ReadFromStream(reader, mode);
            
            if(mode == ReadWriteMode.Read)
            {
                Name = reader.ReadString();
                Prefix = reader.ReadString();
                Suffix = reader.ReadString();
                Value = reader.ReadString();
            }
        }

        public override BaseShownStat Clone()
        {
            // base.Clone creates a new instance of the runtime type through Activator, so the cast
            // also holds for subclasses, which then copy their own extra fields after these.
            ShownLocaStat stat = base.Clone() as ShownLocaStat;
            stat.Name = Name;
            stat.Prefix = Prefix;
            stat.Suffix = Suffix;
            stat.Value = Value;
            return stat;
        }
    }
}
