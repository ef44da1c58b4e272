/*
 * Holds three distance bands (short, medium and long) for a skill, each paired with a probability,
 * and reads and writes them as XML attributes through the Delta XML helpers. GetProbability
 * squares each range and compares it with a squared distance, so callers never take a square root.
 * SaveToXml and LoadFromXml use the same attribute names and invariant-culture number formatting,
 * so values round-trip the same way on any system locale.
 */
using Delta.Utilities.Datatypes;
using Delta.Utilities.Xml;

namespace SoulcraftArena.AI
{
    public class SkillAIInfo : IXmlSavable
    {
        /// <summary>
        /// Element name passed to info.SaveToXml for the node that carries the six attributes.
        /// </summary>
        public const string SkillAIInfoKeyword = "SkillAIInfo";
        private const string ShortRangeProperty = "ShortRange";
        private const string MediumRangeProperty = "MediumRange";
        private const string LongRangeProperty = "LongRange";
        private const string ShortProbabilityProperty = "ShortProbability";
        private const string MediumProbabilityProperty = "MediumProbability";
        private const string LongProbabilityProperty = "LongProbability";

        /// <summary>
        /// Ranges are plain distances and are squared inside GetProbability, so they should be
        /// non-negative and ascending (short ≤ medium ≤ long) for every band to be reachable.
        /// </summary>
        public float ShortRange { get; set; }

        public float MediumRange { get; set; }

        public float LongRange { get; set; }

        /// <summary>
        /// Probability returned when a distance falls inside the matching band; GetProbability
        /// returns 0 beyond LongRange.
        /// </summary>
        public float ShortProbability { get; set; }

        public float MediumProbability { get; set; }

        public float LongProbability { get; set; }

        /// <summary>
        /// Defaults give bands ending at 100, 101 and 102, each with probability 1, so any distance
        /// up to 102 yields 1 and anything farther yields 0.
        /// </summary>
        public SkillAIInfo()
            : this(100f, 101f, 102f, 1f, 1f, 1f)
        {
        }

        public SkillAIInfo(float shortRange, float mediumRange, float longRange, float shortProbability, float mediumProbability, float longProbability)
        {
            ShortRange = shortRange;
            MediumRange = mediumRange;
            LongRange = longRange;
            ShortProbability = shortProbability;
            MediumProbability = mediumProbability;
            LongProbability = longProbability;
        }

        /// <summary>
        /// Checks bands from shortest to longest and returns the first match; e.g. with ShortRange
        /// 100, a distanceSquared of 5000 (about 70.7 away) is ≤ 10000 and yields ShortProbability.
        /// If MediumRange were below ShortRange, the medium band could never be chosen.
        /// </summary>
        public float GetProbability(float distanceSquared)
        {
            float range = ShortRange*ShortRange;
            if (distanceSquared <= range)
            {
                return ShortProbability;
            }

            range = MediumRange*MediumRange;
            if (distanceSquared <= range)
            {
                return MediumProbability;
            }

            range = LongRange*LongRange;
            if (distanceSquared <= range)
            {
                return LongProbability;
            }

            // Targets beyond LongRange get zero probability.
            return 0;
        }

        /// <summary>
        /// Takes no identifier; the value is ignored.
        /// </summary>
        public void SetIdentifier(int identifier)
        {
        }

        /// <summary>
        /// Returns -1 whatever the argument is.
        /// </summary>
        public int GetIdentifier(bool tellIfIdentifierNeeded)
        {
            return -1;
        }

        /// <summary>
        /// Creates the node first through info, then attaches the six values as attributes on it;
        /// the attributes are added only when info.Mode is Load.
        /// </summary>
        public virtual XmlNode SaveToXml(XmlNode parentNode, XmlInfo info)
        {
            XmlNode node = info.SaveToXml(parentNode, SkillAIInfoKeyword, this);

            if (info.Mode == LoadSaveMode.Load)
            {
                // Invariant culture keeps the decimal point as '.', matching the parsing in
                // LoadFromXml.
                node.AddAttribute(ShortRangeProperty, ShortRange.ToString(System.Globalization.CultureInfo.InvariantCulture.NumberFormat));
                node.AddAttribute(MediumRangeProperty, MediumRange.ToString(System.Globalization.CultureInfo.InvariantCulture.NumberFormat));
                node.AddAttribute(LongRangeProperty, LongRange.ToString(System.Globalization.CultureInfo.InvariantCulture.NumberFormat));
                node.AddAttribute(ShortProbabilityProperty, ShortProbability.ToString(System.Globalization.CultureInfo.InvariantCulture.NumberFormat));
                node.AddAttribute(MediumProbabilityProperty, MediumProbability.ToString(System.Globalization.CultureInfo.InvariantCulture.NumberFormat));
                node.AddAttribute(LongProbabilityProperty, LongProbability.ToString(System.Globalization.CultureInfo.InvariantCulture.NumberFormat));
            }
            return node;
        }

        public virtual void LoadFromXml(XmlNode node, XmlInfo info)
        {
            // Fields are overwritten only in Load mode; otherwise the current values stay
            // unchanged.
            if (info.Mode == LoadSaveMode.Load)
            {
                ShortRange = float.Parse(node.GetAttribute(ShortRangeProperty, false), System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
                MediumRange = float.Parse(node.GetAttribute(MediumRangeProperty, false), System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
                LongRange = float.Parse(node.GetAttribute(LongRangeProperty, false), System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
                ShortProbability = float.Parse(node.GetAttribute(ShortProbabilityProperty, false), System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
                MediumProbability = float.Parse(node.GetAttribute(MediumProbabilityProperty, false), System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
                LongProbability = float.Parse(node.GetAttribute(LongProbabilityProperty, false), System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
            }
        }
    }
}
