using System;
using System.Globalization;
using Delta.Utilities.Xml;
using SoulcraftArenaServerDatatypes;

namespace SoulcraftArena.Entities.Units
{
    /// <summary>
    /// Used in game prototypes. They include <see cref="ScalingStat"/> whose values are
    /// used and calculated to create instances of some kind of game object, in this case units.
    /// </summary>
    [Android.Runtime.Preserve(AllMembers = true)]
    public class ScalingStat : IXmlSavable, ICloneable<ScalingStat>, INetworkData
    {
        public const string ScalingKeyword = "Scaling";

        public const string StatTypeProperty = "Type";
        public const string ValueProperty = "Value";
        public const string PerLevelProperty = "PerLevel";

        #region Propeties
        /// <summary>
        /// Gets or sets the type of stat which has be increased by this scaling stat.
        /// </summary>
        public StatType StatType { get; set; }
        /// <summary>
        /// The value which is added to the stat independing of levels and extra stats.
        /// Is initialized with the value the stat already has.
        /// </summary>
        public float Value { get; set; }
        /// <summary>
        /// Defines how much the stat is increased per level.
        /// </summary>
        public float PerLevel { get; set; }
        #endregion

        #region Methods
        /// <summary>
        /// Creates a deep clone of this scaling stat.
        /// </summary>
        /// <returns> The deep clone of this scaling stat. </returns>
        public ScalingStat Clone()
        {
            // All fields are value types, so a member-wise copy is a full clone.
            return new ScalingStat
            {
                StatType = StatType,
                Value = Value,
                PerLevel = PerLevel
            };
        }

        public void WriteToStream(System.IO.BinaryWriter writer, ReadWriteMode mode)
        {
            // In any mode other than All nothing is written; ReadFromStream must be called in the
            // same mode.
            if (mode == ReadWriteMode.All)
            {
                writer.Write((int)StatType);
                writer.Write(Value);
                writer.Write(PerLevel);
            }
        }

        public void ReadFromStream(System.IO.BinaryReader reader, ReadWriteMode mode)
        {
            if (mode == ReadWriteMode.All)
            {
                StatType = (StatType)reader.ReadInt32();
                Value = reader.ReadSingle();
                PerLevel = reader.ReadSingle();
            }
        }

        public void SetIdentifier(int identifier)
        {
            
        }

        public int GetIdentifier(bool tellIfIdentifierNeeded)
        {
            return -1;
        }

        /// <summary>
        /// Saves the scaling stat to XML.
        /// </summary>
        /// <param name="parentNode"> The parent XML node </param>
        /// <param name="info"> The XML info </param>
        /// <returns> The node to save the information to</returns>
        public XmlNode SaveToXml(XmlNode parentNode, XmlInfo info)
        {
            XmlNode node = info.SaveToXml(parentNode, ScalingKeyword, this);
            // Attributes are written only in LoadSave mode; otherwise the node is empty.
            if (info.Mode == LoadSaveMode.LoadSave)
            {
                NumberFormatInfo culture = CultureInfo.InvariantCulture.NumberFormat;
                node.AddAttribute(StatTypeProperty, StatType.ToString());
                node.AddAttribute(ValueProperty, Value.ToString(culture));
                node.AddAttribute(PerLevelProperty, PerLevel.ToString(culture));
            }
            return node;
        }

        /// <summary>
        /// Loads the scaling stat from XML.
        /// </summary>
        /// <param name="node"> The node to load the information from</param>
        /// <param name="info"> The XML info </param>
        public void LoadFromXml(XmlNode node, XmlInfo info)
        {
            if (info.Mode == LoadSaveMode.LoadSave)
            {
                NumberFormatInfo culture = CultureInfo.InvariantCulture.NumberFormat;
                StatType = (StatType)System.Enum.Parse(typeof(StatType), node.GetAttribute(StatTypeProperty, false));
                this.Value = float.Parse(node.GetAttribute(ValueProperty, false), culture);
                PerLevel = float.Parse(node.GetAttribute(PerLevelProperty, false), culture);
            }
        }

        /// <summary>
        /// Calculates the value by letting it scale with the given level.
        /// </summary>
        /// <param name="level">The level the units has at the point the scaling stat is applied.</param>
        public float GetCalculatedValue(int level)
        {
            // Linear in level: Value 100 and PerLevel 5 give 150 at level 10.
            return Value + PerLevel * level;
        }
        #endregion
    }
}
