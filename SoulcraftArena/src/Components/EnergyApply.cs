/*
 * Changes a unit's energy by a flat amount. The amount is the component's Value passed through the
 * Value multiplier. A negative result reduces energy by its absolute value; any other result
 * increases it. Value is persisted through XML and whole-class streams.
 */
namespace SoulcraftArena.Components
{
    using System.IO;
    using Delta.Utilities.Helpers;
    using Delta.Utilities.Xml;
    using SoulcraftArenaServerDatatypes;
    using SoulcraftArena.Entities.Units;
    public class EnergyApply : BaseTargetApply
    {
        #region Constants
        private const string ValueProperty = "Value";
        #endregion

        public ParameterValue Value { get; set; }

        public EnergyApply()
        {
            this.Value = new ParameterValue();
        }

        #region BaseComponent members
        public override void Apply(BaseUnit unit)
        {
            float value = this.Component.ComponentProperties.GetMultiplier(ParameterValue.GetValue(this.Value, this.Component.ComponentProperties, 0f), ComponentMultiplierType.Value);

            // Zero is sent to IncreaseEnergy with 0. A value of -15 calls ReduceEnergy(15), and 15
            // calls IncreaseEnergy(15).
            if (value < 0)
            {
                unit.ReduceEnergy(MathHelper.Abs(value));
            }
            else
            {
                unit.IncreaseEnergy(MathHelper.Abs(value));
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

            // Replaces the Value object with the one parsed from the "Value" attribute.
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
            EnergyApply clone = base.Clone() as EnergyApply;

            // Unlike EnergyPercentalApply and HealApply, the clone gets the same ParameterValue
            // instance rather than a copy, so both objects refer to one Value.
            clone.Value = this.Value;

            return clone;
        }
        #endregion
    }
}
