/*
 * Pushes the unit it is applied to with a SmartDash force aimed at the Target in the owning
 * component's properties, on behalf of a player caster. Duration, MaxMovementDistance and
 * UseTargetCurrentPosition are parameters resolved at apply time. UseTargetCurrentPosition chooses
 * between passing the target unit itself or its Position as read at apply time. All three are
 * saved as XML attributes and written to the binary stream only in ServerMessage mode, in the same
 * order on write and read.
 */
using SoulcraftArena.Entities.Units.Player;
using SoulcraftArena.Forces;
using SoulcraftArena.Helpers;
using Delta.Utilities.Xml;
using System.Globalization;
using System.IO;
using SoulcraftArenaServerDatatypes;

namespace SoulcraftArena.Components
{
    public class SmartDashApply : BaseTargetApply
    {
        private const string DurationProperty = "Duration";
        private const string MaxMovementDistanceProperty = "MaxMovementDistance";
        private const string UseTargetCurrentPositionProperty = "UseTargetCurrentPosition";
        
        public ParameterValue Duration { get; set; }
        public ParameterValue MaxMovementDistance { get; set; }
        public ParameterBoolean UseTargetCurrentPosition { get; set; }

        public SmartDashApply()
        {
            Duration = new ParameterValue();
            MaxMovementDistance = new ParameterValue();
            UseTargetCurrentPosition = new ParameterBoolean();
        }

        public override void Apply(Entities.Units.BaseUnit unit)
        {
            // The caster must be a BasePlayer. Any other caster type yields null here, and the
            // apply then does nothing.
            var caster = Component.ComponentProperties.GetUnit(ComponentUnitType.Caster) as BasePlayer;
            var target = Component.ComponentProperties.GetUnit(ComponentUnitType.Target);
            // The fallback handed to GetValue is 0.01, not the 0 used by the memory components.
            var duration = ParameterValue.GetValue(Duration, Component.ComponentProperties, 0.01f);
            // Both caster and Target are required. The force is added to the applied unit's
            // ForceSystem, and that unit need not be the caster.
            if (caster != null && target != null)
            {
                // True passes the target unit to SmartDash; false passes target.Position read now.
                // In both branches MaxMovementDistance falls back to 12.
                if (ParameterBoolean.GetValue(UseTargetCurrentPosition, Component.ComponentProperties, false))
                    unit.ForceSystem.Forces.Add(new SmartDash(duration, caster, target, ParameterValue.GetValue(MaxMovementDistance,  Component.ComponentProperties, 12.0f)));
                else
                    unit.ForceSystem.Forces.Add(new SmartDash(duration, caster, target.Position, ParameterValue.GetValue(MaxMovementDistance,  Component.ComponentProperties, 12.0f)));
            }
        }

        public override XmlNode SaveToXml(XmlNode parentNode, XmlInfo info)
        {
            var node = base.SaveToXml(parentNode, info);

            node.AddAttribute(DurationProperty, Duration.ToString());
            node.AddAttribute(MaxMovementDistanceProperty, MaxMovementDistance.ToString());
            node.AddAttribute(UseTargetCurrentPositionProperty, UseTargetCurrentPosition.ToString());

            return node;
        }

        public override void LoadFromXml(XmlNode node, XmlInfo info)
        {
            base.LoadFromXml(node, info);
            
            var culture = CultureInfo.InvariantCulture.NumberFormat;
            Duration = ParameterValue.Parse(node.GetAttribute(DurationProperty));
            MaxMovementDistance = ParameterValue.Parse(node.GetAttribute(MaxMovementDistanceProperty));
            UseTargetCurrentPosition = ParameterBoolean.Parse(node.GetAttribute(UseTargetCurrentPositionProperty));
        }

        public override void WriteToStream(BinaryWriter writer, ReadWriteMode mode)
        {
            base.WriteToStream(writer, mode);
            // Other modes write only the base fields; ReadFromStream reads the same three
            // parameters in the same order.
            if (mode != ReadWriteMode.ServerMessage) return;
            
            Duration.WriteToStream(writer, mode);
            MaxMovementDistance.WriteToStream(writer, mode);
            UseTargetCurrentPosition.WriteToStream(writer, mode);
        }

        public override void ReadFromStream(BinaryReader reader, ReadWriteMode mode)
        {
            base.ReadFromStream(reader, mode);
            if (mode != ReadWriteMode.ServerMessage) return;
            
            Duration.ReadFromStream(reader, mode);
            MaxMovementDistance.ReadFromStream(reader, mode);
            UseTargetCurrentPosition.ReadFromStream(reader, mode);
        }

        public override BaseTargetApply Clone()
        {
            // Each parameter is cloned, so the copy gets its own parameter objects.
            var apply = base.Clone() as SmartDashApply;
            apply.Duration = Duration.Clone() as ParameterValue;
            apply.MaxMovementDistance = MaxMovementDistance.Clone() as ParameterValue;
            apply.UseTargetCurrentPosition = UseTargetCurrentPosition.Clone() as ParameterBoolean;
            return apply;
        }
    }
}
