/*
 * Changes a unit's energy by a fraction of its Energy stat. The fraction is Value passed through
 * the Value multiplier. A negative fraction reduces energy and any other increases it, in both
 * cases by the stat times the absolute fraction. Value is persisted through XML and whole-class
 * streams and deep-copied by Clone.
 */
namespace SoulcraftArena.Components
{
    using System.IO;
    using Delta.Utilities.Helpers;
    using Delta.Utilities.Xml;
    using SoulcraftArenaServerDatatypes;
    using SoulcraftArena.Entities.Units;
    public class EnergyPercentalApply : BaseTargetApply
    {
        #region Constants
        private const string ValueProperty = "Value";
        #endregion

        public ParameterValue Value { get; set; }

        public EnergyPercentalApply()
        {
            this.Value = new ParameterValue();
        }

        #region BaseComponent members
        public override void Apply(BaseUnit unit)
        {
            float value = this.Component.ComponentProperties.GetMultiplier(ParameterValue.GetValue(this.Value, this.Component.ComponentProperties, 0f), ComponentMultiplierType.Value);

            // For example, with an Energy stat of 200, a value of -0.25 calls ReduceEnergy(50) and
            // 0.1 calls IncreaseEnergy(20). Zero increases by 0.
            if (value < 0)
            {
                unit.ReduceEnergy(unit.StatProperties.GetStat(StatType.Energy) * MathHelper.Abs(value)); 
            }
            else
            {
                unit.IncreaseEnergy(unit.StatProperties.GetStat(StatType.Energy) * MathHelper.Abs(value));
            }
        }

        public override XmlNode SaveToXml(XmlNode parentNode, XmlInfo info)
        {
            XmlNode node = base.SaveToXml(parentNode, info);

#pragma warning disable 219
            System.Globalization.NumberFormatInfo format = System.Globalization.CultureInfo.InvariantCulture.NumberFormat;
#pragma warning restore 219 

            node.AddAttribute(ValueProperty, this.Value.ToString());

            return node;
        }

        public override void LoadFromXml(XmlNode node, XmlInfo info)
        {
            base.LoadFromXml(node, info);

#pragma warning disable 219
            System.Globalization.NumberFormatInfo format = System.Globalization.CultureInfo.InvariantCulture.NumberFormat;
#pragma warning restore 219 

            // A missing or malformed attribute is handled by ParameterValue.Parse.
            this.Value = ParameterValue.Parse(node.GetAttribute(ValueProperty, false));
        }

        public override void WriteToStream(BinaryWriter writer, ReadWriteMode mode)
        {
            base.WriteToStream(writer, mode);

            if (mode == ReadWriteMode.WholeClass)
            {
                this.Value.WriteToStream(writer, mode);
            }
        }

        public override void ReadFromStream(BinaryReader reader, ReadWriteMode mode)
        {
            base.ReadFromStream(reader, mode);

            if (mode == ReadWriteMode.WholeClass)
            {
                this.Value.ReadFromStream(reader, mode);
            }
        }

        public override BaseTargetApply Clone()
        {
            EnergyPercentalApply clone = base.Clone() as EnergyPercentalApply;

            // The clone gets its own copy of Value, so changing one does not affect the other.
            clone.Value = this.Value.Clone() as ParameterValue;

            return clone;
        }
        #endregion
    }
}
