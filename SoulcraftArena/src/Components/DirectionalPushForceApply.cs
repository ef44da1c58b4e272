/*
 * Pushes a target unit by adding a PushForce to its force system. The force vector is a direction
 * times the component's scaled Strength, and it carries the scaled Falloff and the inherited
 * FalloffType. DirectionType picks the direction: the component's Direction vector as stored, the
 * normalized caster-to-unit vector, or the normalized vector from the component's TargetPosition
 * to the unit. In client mode the unit and caster ServerPosition values replace their Position
 * values. DirectionType is saved by name in XML and as an int in whole-class streams, and it
 * defaults to ComponentToUnit.
 */
using Delta.Rendering;
using Delta.Utilities.Datatypes;

namespace SoulcraftArena.Components
{
	using System.IO;
    using SoulcraftArenaServerDatatypes;
    using Delta.Utilities.Xml;
    using SoulcraftArena.Entities.Units;
    using SoulcraftArena.Forces;
    using Multiplayer;

    public class DirectionalPushForceApply : BaseForceApply
    {
        #region Constants

        private const string DirectionTypeProperty = "DirectionType";

        #endregion

        #region Public fields
        public DirectionType DirectionType { get; set; }
        #endregion

        public DirectionalPushForceApply()
        {
            this.DirectionType = DirectionType.ComponentToUnit;
        }

        #region BaseComponent members
        public override void Apply(BaseUnit unit)
        {
            Vector direction = Vector.Zero;

            // Strength, Falloff and FalloffType come from BaseForceApply. Each value is passed
            // through its own multiplier type.
            float force = this.Component.ComponentProperties.GetMultiplier(ParameterValue.GetValue(this.Strength, this.Component.ComponentProperties, 0f), ComponentMultiplierType.ForceStrength);

            float falloff = this.Component.ComponentProperties.GetMultiplier(ParameterValue.GetValue(this.Falloff, this.Component.ComponentProperties, 0f), ComponentMultiplierType.ForceFalloff);

            Vector unitPosition = unit.Position;

            Vector casterPosition = this.Component.ComponentProperties.GetUnit(ComponentUnitType.Caster).Position;

            // Only the unit and caster positions change here. The ComponentToUnit case still uses
            // the stored TargetPosition vector.
            if (MultiplayerSystem.Instance.Mode == MultiplayerMode.Client)
            {
                unitPosition = unit.ServerPosition;

                casterPosition = this.Component.ComponentProperties.GetUnit(ComponentUnitType.Caster).ServerPosition;
            }

            switch (this.DirectionType)
            {
                case DirectionType.ComponentDirection:
                    // This vector is not normalized, so its length scales the push. A direction of
                    // length 2 with force 10 gives a push of magnitude 20.
                    direction = this.Component.ComponentProperties.GetVector(ComponentVectorType.Direction);
                    break;
                case DirectionType.CasterToUnit:
                    direction = unitPosition - casterPosition;
                    // Normalizing makes the push magnitude equal to the scaled strength, whatever
                    // the distance between the units.
                    direction.Normalize();
                    break;
                case DirectionType.ComponentToUnit:
                    direction = unitPosition - this.Component.ComponentProperties.GetVector(ComponentVectorType.TargetPosition);
                    direction.Normalize();
                    break;
            }

            // An enum value not handled in the switch leaves the direction at Vector.Zero, which
            // adds a zero-strength push.
            unit.ForceSystem.Forces.Add(new PushForce(direction * force, falloff, this.FalloffType));
        }

        public override XmlNode SaveToXml(XmlNode parentNode, XmlInfo info)
        {
            XmlNode node = base.SaveToXml(parentNode, info);

#pragma warning disable 219
            System.Globalization.NumberFormatInfo format = System.Globalization.CultureInfo.InvariantCulture.NumberFormat;
#pragma warning restore 219

            node.AddAttribute(DirectionTypeProperty, this.DirectionType.ToString());

            return node;
        }

        public override void LoadFromXml(XmlNode node, XmlInfo info)
        {
            base.LoadFromXml(node, info);

#pragma warning disable 219
            System.Globalization.NumberFormatInfo format = System.Globalization.CultureInfo.InvariantCulture.NumberFormat;
#pragma warning restore 219

            // Enum.Parse needs the exact name written by SaveToXml; an unknown name throws.
            this.DirectionType = (DirectionType)System.Enum.Parse(typeof(DirectionType), node.GetAttribute(DirectionTypeProperty, false));
        }

        public override void WriteToStream(BinaryWriter writer, ReadWriteMode mode)
        {
            base.WriteToStream(writer, mode);

            if (mode == ReadWriteMode.WholeClass)
            {
                writer.Write((int)this.DirectionType);
            }
        }

        public override void ReadFromStream(BinaryReader reader, ReadWriteMode mode)
        {
            base.ReadFromStream(reader, mode);

            if (mode == ReadWriteMode.WholeClass)
            {
                // The int is cast without a range check, so an unknown value reaches Apply and
                // gives a zero push.
                this.DirectionType = (DirectionType)reader.ReadInt32();
            }
        }

        public override BaseTargetApply Clone()
        {
            DirectionalPushForceApply clone = base.Clone() as DirectionalPushForceApply;

            clone.DirectionType = this.DirectionType;

            return clone;
        }
        #endregion
    }
}
