using System.Globalization;
using System.IO;
using Delta.Utilities.Xml;
using SoulcraftArenaServerDatatypes;

namespace SoulcraftArena.Skills
{
    /// <summary>
    /// A special shown skill stat building the value with a skill stat and a multiplier.
    /// </summary>
    public class ShownSkillStatMultiplier : ShownSkillStat
    {
        #region Constants
        /// <summary>
        /// Attribute name the multiplier is stored under in XML; changing it breaks loading of
        /// files saved with the current name.
        /// </summary>
        private const string MultiplierProperty = "Multiplier";
        #endregion

        #region Properties
        public float Multiplier { get; set; }
        #endregion

        #region Constructors
        /// <summary>
        /// Constructor
        /// </summary>
        public ShownSkillStatMultiplier()
        {
        }
        #endregion

        #region Public methods
        /// <summary>
        /// Overriden method, returning already formatted value.
        /// </summary>
        public override string GetPreformattedValue(int skillLevel, int playerLevel)
        {
            // With a parent skill the value is built from the skill stat, so no extra formatting
            // is applied; without one the base formatting is used.
            if (ParentSkill != null)
            {
                return GetShownValue(skillLevel, playerLevel);
            }
            return base.GetPreformattedValue(skillLevel, playerLevel);            
        }
        /// <summary>
        /// Return the value without format.
        /// </summary>
        public override string GetShownValue(int skillLevel, int playerLevel)
        {
            // The stat value needs the parent skill, so without one a dash is shown instead of a
            // number.
            if (ParentSkill == null)
            {
                return "-";
            }
            else
            {
                // The product uses the current culture, unlike the XML save. Example: a stat value
                // of 40 with Multiplier 1.5 shows "60" followed by the prefix.
                return (this.GetValue(skillLevel, playerLevel) * Multiplier).ToString() + GetPrefix();
            }
        }
        #endregion

        #region Loading and Saving
        /// <summary>
        /// Overriden method
        /// </summary>
        /// <param name="parentNode">The parent xml node.</param>
        /// <param name="info">The xml info.</param>
        /// <returns>The corresponding xml node.</returns>
        public override XmlNode SaveToXml(XmlNode parentNode, XmlInfo info)
        {
            XmlNode node = base.SaveToXml(parentNode, info);

            if (info.Mode == LoadSaveMode.Save)
            {
                // Invariant culture keeps the decimal separator a dot, so a file saved on a device
                // using a comma still parses on any device.
                NumberFormatInfo formatInfo = CultureInfo.InvariantCulture.NumberFormat;
                node.AddAttribute(MultiplierProperty, Multiplier.ToString(formatInfo));
            }

            return node;
        }

        /// <summary>
        /// Overriden method
        /// </summary>
        /// <param name="node">The xml node.</param>
        /// <param name="info">The xml info.</param>
        public override void LoadFromXml(XmlNode node, XmlInfo info)
        {
            base.LoadFromXml(node, info);

            // Must stay symmetric with SaveToXml: the attribute is read only in Save mode, the
            // same mode in which it is written.
            if (info.Mode == LoadSaveMode.Save)
            {
                NumberFormatInfo formatInfo = CultureInfo.InvariantCulture.NumberFormat;
                this.Multiplier = float.Parse(node.GetAttribute(MultiplierProperty, false), formatInfo);
            }
        }
        /// <summary>
        /// Overriden method
        /// </summary>
        /// <param name="writer">The binary writer.</param>
        public override void WriteToStream(BinaryWriter writer, SoulcraftArenaServerDatatypes.ReadWriteMode mode)
        {
            base.WriteToStream(writer, mode);
            // The multiplier travels only in client mode; ReadFromStream must check the same mode,
            // or every later field in the stream is read at the wrong offset.
            if (mode == SoulcraftArenaServerDatatypes.ReadWriteMode.Client)
            {
                writer.Write(Multiplier);
            }
        }
        /// <summary>
        /// Overriden method
        /// </summary>
        /// <param name="reader">The binary reader.</param>
        public override void ReadFromStream(BinaryReader reader, SoulcraftArenaServerDatatypes.ReadWriteMode mode)
        {
            base.ReadFromStream(reader, mode);
            if (mode == SoulcraftArenaServerDatatypes.ReadWriteMode.Client)
            {
                this.Multiplier = reader.ReadSingle();
            }
        }
        #endregion

        #region Public methods
        /// <summary>
        /// Overriden method
        /// </summary>
        public override BaseShownStat Clone()
        {            
            // Relies on base.Clone returning an instance of this runtime type; the multiplier is
            // copied by hand because the base clone does not know this field.
            ShownSkillStatMultiplier shownSkillStatCloned = base.Clone() as ShownSkillStatMultiplier;
            shownSkillStatCloned.Multiplier = Multiplier;            
            return shownSkillStatCloned;
        }
        #endregion
    }
}
