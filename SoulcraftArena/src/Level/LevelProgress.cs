/*
 * Stores a location, level and tier triple and saves or loads it as attributes of one XML node
 * through IXmlSavable. The same three attribute names are used for writing and reading, so the two
 * methods must stay in step. Values are written only in SaveToFile mode. In any other mode the
 * node is created but carries no attributes, and loading leaves the current values unchanged.
 */
using System.Globalization;
using Delta.Utilities.Xml;

namespace SoulcraftArena.Level
{
    public class LevelProgress : IXmlSavable
    {
        public const string LevelProgressFileKeyword = "LevelProgressFile";
        public const string LevelProgressKeyword = "LevelProgress";
        private const string LocationProperty = "Location";
        private const string LevelProperty = "Level";
        private const string TierProperty = "Tier";

        public int Location { get; set; }
        public int Level { get; set; }
        public int Tier { get; set; }

        /// <summary>
        /// All three ids default to -1 when no progress is given.
        /// </summary>
        public LevelProgress()
            : this(-1, -1, -1)
        {
        }

        public LevelProgress(int locationId, int levelId, int tierId)
        {
            Location = locationId;
            Level = levelId;
            Tier = tierId;
        }

        public void SetIdentifier(int identifier)
        {
        }

        /// <summary>
        /// No identifier is kept, so this always reports -1 and SetIdentifier ignores its argument.
        /// </summary>
        public int GetIdentifier(bool tellIfIdentifierNeeded)
        {
            return -1;
        }

        public XmlNode SaveToXml(XmlNode parentNode, XmlInfo info)
        {
            XmlNode node = info.SaveToXml(parentNode, LevelProgressKeyword, this);
            if (info.Mode == LoadSaveMode.SaveToFile)
            {
                // Invariant number formatting keeps the text the same on every locale, so
                // LoadFromXml can parse it back.
                node.AddAttribute(LocationProperty, Location.ToString(CultureInfo.InvariantCulture.NumberFormat));
                node.AddAttribute(LevelProperty, Level.ToString(CultureInfo.InvariantCulture.NumberFormat));
                node.AddAttribute(TierProperty, Tier.ToString(CultureInfo.InvariantCulture.NumberFormat));
            }

            return node;
        }

        public void LoadFromXml(XmlNode node, XmlInfo info)
        {
            if (info.Mode == LoadSaveMode.SaveToFile)
            {
                // int.Parse throws if the attribute text is not a valid integer, so a malformed
                // file fails here.
                Location = int.Parse(node.GetAttribute(LocationProperty, false), CultureInfo.InvariantCulture.NumberFormat);
                Level = int.Parse(node.GetAttribute(LevelProperty, false), CultureInfo.InvariantCulture.NumberFormat);
                Tier = int.Parse(node.GetAttribute(TierProperty, false), CultureInfo.InvariantCulture.NumberFormat);
            }
        }
    }
}
