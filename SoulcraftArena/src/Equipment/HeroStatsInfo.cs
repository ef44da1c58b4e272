using System.Globalization;
using Delta.Utilities.Xml;

namespace SoulcraftArena.Equipment
{
    /// <summary>
    /// This class holds the stats info used to populate the stats page.
    /// </summary>
    public class HeroStatsInfo : IXmlSavable
    {
        /// <summary>
        /// Xml keyword
        /// </summary>
        public const string HeroStatsInfoKeyword = "HeroStatsInfo";
        /// <summary>
        /// Attribute names must match the XML files exactly, since LoadFromXml reads them by these
        /// names.
        /// </summary>
        private const string DamageKeyword = "Damage";
        private const string DefenseKeyword = "Defense";
        private const string MovementKeyword = "Movement";
        private const string UtilityKeyword = "Utility";
        private const string DifficultyKeyword = "Difficulty";

        /// <summary>
        /// How well can this hero damage enemies.
        /// </summary>
        public int Damage { get; private set; }

        /// <summary>
        /// How well can this hero survive attacks.
        /// </summary>
        public int Defense { get; private set; }

        /// <summary>
        /// How well can this hero maneuver over the terrain.
        /// </summary>
        public int Movement { get; private set; }

        /// <summary>
        /// How useful is this hero to supporting the team.
        /// </summary>
        public int Utility { get; private set; }

        /// <summary>
        /// How hard/complex/requires skill to play this hero.
        /// </summary>
        public int Difficulty { get; private set; }

        /// <summary>
        /// Sets the identifier.
        /// </summary>
        /// <param name="identifier">The identifier.</param>
        public void SetIdentifier(int identifier)
        { }

        /// <summary>
        /// Gets the identifier.
        /// </summary>
        /// <param name="tellIfIdentifierNeeded">If set to <c>true</c> [tell if identifier needed].</param>
        /// <returns>The id of the animation. Or <c>-1</c></returns>
        public int GetIdentifier(bool tellIfIdentifierNeeded)
        {
            return -1;
        }

        /// <summary>
        /// Saves to XML.
        /// </summary>
        /// <param name="parentNode">The parent node.</param>
        /// <param name="info">The info.</param>
        /// <returns><see cref="XmlNode"/></returns>
        public XmlNode SaveToXml(XmlNode parentNode, XmlInfo info)
        {
            // Values are written with the invariant culture so the saved numbers parse the same on
            // any device locale.
            XmlNode node = info.SaveToXml(parentNode, HeroStatsInfoKeyword, this);
            NumberFormatInfo numFormat = CultureInfo.InvariantCulture.NumberFormat;
            node.AddAttribute(DamageKeyword, Damage.ToString(numFormat));
            node.AddAttribute(DefenseKeyword, Defense.ToString(numFormat));
            node.AddAttribute(MovementKeyword, Movement.ToString(numFormat));
            node.AddAttribute(UtilityKeyword, Utility.ToString(numFormat));
            node.AddAttribute(DifficultyKeyword, Difficulty.ToString(numFormat));
            return node;
        }

        /// <summary>
        /// Loads from XML.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <param name="info">The info.</param>
        public void LoadFromXml(XmlNode node, XmlInfo info)
        {
            NumberFormatInfo numFormat = CultureInfo.InvariantCulture.NumberFormat;
            // All five attributes are required; a missing or non-integer value makes int.Parse
            // throw and loading stops.
            Damage = int.Parse(node.GetAttribute(DamageKeyword, false), numFormat);
            Defense = int.Parse(node.GetAttribute(DefenseKeyword, false), numFormat);
            Movement = int.Parse(node.GetAttribute(MovementKeyword, false), numFormat);
            Utility = int.Parse(node.GetAttribute(UtilityKeyword, false), numFormat);
            Difficulty = int.Parse(node.GetAttribute(DifficultyKeyword, false), numFormat);
        }
    }
}
