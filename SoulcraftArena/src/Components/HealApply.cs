/*
 * Heals a unit by the component's Value passed through the Value multiplier, with the caster
 * passed as the source. Value is persisted through XML and whole-class streams and deep-copied by
 * Clone.
 */
namespace SoulcraftArena.Components
{
    using System.IO;
    using Delta.Utilities.Xml;
    using SoulcraftArenaServerDatatypes;
    using SoulcraftArena.Entities.Units;
    using SoulcraftArena.Entities.Units.Player;

    public class HealApply : BaseTargetApply
    {
        #region Constants
        private const string ValueProperty = "Value";
        #endregion

        public ParameterValue Value { get; set; }

        public HealApply()
        {
            this.Value = new ParameterValue();
        }

        #region BaseComponent members
        public override void Apply(BaseUnit unit)
        {
            // The value reaches Heal with its sign unchanged. Unlike the energy applies, there is
            // no split between negative and positive values.
            float value = this.Component.ComponentProperties.GetMultiplier(ParameterValue.GetValue(this.Value, this.Component.ComponentProperties, 0f), ComponentMultiplierType.Value);
            unit.Heal(value, true, this.Component.ComponentProperties.GetUnit(ComponentUnitType.Caster));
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

            // Replaces Value with the object parsed from the "Value" attribute.
            this.Value = ParameterValue.Parse(node.GetAttribute(ValueProperty, false));
        }

        public override void WriteToStream(BinaryWriter writer, ReadWriteMode mode)
        {
            base.WriteToStream(writer, mode);

            if (mode == ReadWriteMode.WholeClass)
            {
                // Only whole-class streams carry Value, matching ReadFromStream.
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
            HealApply clone = base.Clone() as HealApply;

            // The clone gets its own copy of Value.
            clone.Value = this.Value.Clone() as ParameterValue;

            return clone;
        }
        #endregion
    }
}
