/*
 * Keeps only the units whose energy fraction compares in the configured way with a threshold. The
 * fraction is current Energy divided by the unit's Energy stat. The threshold is Value passed
 * through the Value multiplier and is computed once per call. The result is a new list in input
 * order, and the input list is not modified. CheckType and Value are saved to XML and whole-class
 * streams and copied by Clone.
 */
namespace SoulcraftArena.Components
{
	using System.IO;
    using System.Collections.Generic;
    using Delta.Utilities.Xml;
    using SoulcraftArenaServerDatatypes;
    using SoulcraftArena.Entities.Units;
    using SoulcraftArena.Entities.Units.Player;

    public class EnergyFilter : BaseFilter
    {
        #region Constants
        private const string CheckTypeProperty = "CheckType";

        private const string ValueProperty = "Value";
        #endregion

        #region Public fields
        /// <summary>
        /// The constructor does not set this, so it holds the enum's default value until loaded.
        /// </summary>
        public CheckType CheckType { get; set; }

        public ParameterValue Value { get; set; }
        #endregion

        public EnergyFilter()
        {
            this.Value = new ParameterValue();
        }

        #region BaseComponent members
        public override IList<BaseUnit> Filter(IList<BaseUnit> unitList)
        {
            IList<BaseUnit> filteredList = new List<BaseUnit>();

            // The threshold is compared with a fraction, so 0.5 means half of the unit's Energy
            // stat.
            float value = this.ComponentProperties.GetMultiplier(ParameterValue.GetValue(this.Value, this.ComponentProperties, 0), ComponentMultiplierType.Value); 

            foreach (BaseUnit unit in unitList)
            {
                switch (this.CheckType)
                {
                    case CheckType.MoreThan:
                        // For example, Energy 30 with an Energy stat of 60 gives 0.5. With a
                        // threshold of 0.5, MoreThan rejects the unit and MoreOrEqualsThan keeps
                        // it.
                        if (unit.Energy / unit.StatProperties.GetStat(StatType.Energy) > value)
                        {
                            filteredList.Add(unit);
                        }
                        break;
                    case CheckType.LessThan:
                        if (unit.Energy / unit.StatProperties.GetStat(StatType.Energy) < value)
                        {
                            filteredList.Add(unit);
                        }
                        break;
                    case CheckType.MoreOrEqualsThan:
                        if (unit.Energy / unit.StatProperties.GetStat(StatType.Energy) >= value)
                        {
                            filteredList.Add(unit);
                        }
                        break;
                    case CheckType.LessOrEqualsThan:
                        if (unit.Energy / unit.StatProperties.GetStat(StatType.Energy) <= value)
                        {
                            filteredList.Add(unit);
                        }
                        break;
                    case CheckType.Equals:
                        // This is an exact float comparison with no tolerance. A unit at 60 of 60
                        // energy matches a threshold of 1.
                        if (unit.Energy / unit.StatProperties.GetStat(StatType.Energy) == value)
                        {
                            filteredList.Add(unit);
                        }
                        break;
                }
            }
            // A CheckType not handled in the switch drops every unit, so an empty list is
            // returned.
            return filteredList;
        }

        public override Delta.Utilities.Xml.XmlNode SaveToXml(Delta.Utilities.Xml.XmlNode parentNode, Delta.Utilities.Xml.XmlInfo info)
        {
            XmlNode node = base.SaveToXml(parentNode, info);

#pragma warning disable 219
            System.Globalization.NumberFormatInfo format = System.Globalization.CultureInfo.InvariantCulture.NumberFormat;
#pragma warning restore 219

            node.AddAttribute(CheckTypeProperty, this.CheckType.ToString());

            node.AddAttribute(ValueProperty, this.Value.ToString());

            return node;
        }

        public override void LoadFromXml(Delta.Utilities.Xml.XmlNode node, Delta.Utilities.Xml.XmlInfo info)
        {
            base.LoadFromXml(node, info);

#pragma warning disable 219
            System.Globalization.NumberFormatInfo format = System.Globalization.CultureInfo.InvariantCulture.NumberFormat;
#pragma warning restore 219

            this.CheckType = (CheckType)System.Enum.Parse(typeof(CheckType), node.GetAttribute(CheckTypeProperty, false));

            this.Value = ParameterValue.Parse(node.GetAttribute(ValueProperty, false));
        }

        public override void WriteToStream(BinaryWriter writer, ReadWriteMode mode)
        {
            base.WriteToStream(writer, mode);

            if (mode == ReadWriteMode.WholeClass)
            {
                // The write order, CheckType as an int and then Value, must match ReadFromStream.
                writer.Write((int)this.CheckType);

                this.Value.WriteToStream(writer, mode);
            }
        }

        public override void ReadFromStream(BinaryReader reader, ReadWriteMode mode)
        {
            base.ReadFromStream(reader, mode);

            if (mode == ReadWriteMode.WholeClass)
            {
                this.CheckType = (CheckType)reader.ReadInt32();

                this.Value.ReadFromStream(reader, mode);
            }
        }

        public override BaseFilter Clone()
        {
            EnergyFilter clone = base.Clone() as EnergyFilter;

            // The clone gets the same Value instance; CheckType is copied as an enum value.
            clone.Value = this.Value;

            clone.CheckType = this.CheckType;

            return clone;
        }
        #endregion
    }
}
