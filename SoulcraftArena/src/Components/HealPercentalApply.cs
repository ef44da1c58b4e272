/*
 * Restores a share of a unit's maximum health when applied to a target. Apply resolves the Value
 * parameter against the component's shared properties and passes it through the Value multiplier.
 * It then heals the unit by its max health times that factor. The parameter is kept as an XML
 * attribute and in binary streams only in Global mode, and Clone gives each copy its own parameter
 * instance.
 */
using System.Globalization;
using System.IO;
using Delta.Utilities.Helpers;
using Delta.Utilities.Xml;
using SoulcraftArena.Entities.Units;
using SoulcraftArenaServerDatatypes;
using SoulcraftArena.Engine;
using SoulcraftArena.Multiplayer;
using Delta.Utilities.Datatypes;

namespace SoulcraftArena.Components
{
    public class HealPercentalApply : BaseTargetApply
    {
        private const string ValueProperty = "Value";

        /// <summary>
        /// Fraction of max health to heal: either a literal number, or a '$' or '!' reference
        /// resolved each time Apply runs.
        /// </summary>
        public ParameterValue Value { get; set; }

        public HealPercentalApply()
        {
            Value = new ParameterValue();
        }

        public override void Apply(BaseUnit unit)
        {
            // 0 is the fallback handed to a '$' lookup. Example: with max health 400, and a factor
            // that resolves to 0.25 and is left unchanged by GetMultiplier, the unit heals 100
            // points.
            float globalValue = Component.ComponentProperties.GetMultiplier(ParameterValue.GetValue(Value, Component.ComponentProperties, 0), ComponentMultiplierType.Value);
            unit.Heal(unit.GetMaxHealth() * globalValue);
        }

        public override Delta.Utilities.Xml.XmlNode SaveToXml(Delta.Utilities.Xml.XmlNode parentNode, Delta.Utilities.Xml.XmlInfo info)
        {
            var node = base.SaveToXml(parentNode, info);
            NumberFormatInfo numberInfo = CultureInfo.InvariantCulture.NumberFormat;
            node.AddAttribute(ValueProperty, Value.ToString());
            return node;
        }

        public override void LoadFromXml(Delta.Utilities.Xml.XmlNode node, Delta.Utilities.Xml.XmlInfo info)
        {
            base.LoadFromXml(node, info);
            NumberFormatInfo numberInfo = CultureInfo.InvariantCulture.NumberFormat;

            Value = ParameterValue.Parse(node.GetAttribute(ValueProperty, false));
        }

        public override void WriteToStream(BinaryWriter writer, SoulcraftArenaServerDatatypes.ReadWriteMode mode)
        {
            base.WriteToStream(writer, mode);

            // Value is streamed only in Global mode, after the base data, and ReadFromStream reads
            // it back in the same order.
            if (mode == ReadWriteMode.Global)
            {
                Value.WriteToStream(writer, mode);
            }
        }

        public override void ReadFromStream(BinaryReader reader, ReadWriteMode mode)
        {
            base.ReadFromStream(reader, mode);

            if (mode == ReadWriteMode.Global)
            {
                Value.ReadFromStream(reader, mode);
            }
        }
        
        public override BaseTargetApply Clone()
        {
            var component = base.Clone() as HealPercentalApply;

            // Copies the parameter so that reading one component's Value in place from a stream
            // does not change the other's.
            component.Value = Value.Clone() as ParameterValue;

            return component;
        }
    }
}
