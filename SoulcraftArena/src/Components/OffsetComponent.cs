/*
 * Wraps a list of child components and shifts the shared target position along the current
 * direction while they run. Activate, Tick, Deactivate and Render each save the position, add
 * Direction times the resolved offset, and call the children for that phase. They then restore the
 * saved value, so siblings and later ticks see the unshifted point. Render does the same with the
 * interpolated position and direction.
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
    public class OffsetComponent : BaseListStructureComponent
    {
        private const string OffsetProperty = "Offset";

        private const float DefaultOffset = 0f;

        /// <summary>
        /// Distance along Direction, passed through the Offset multiplier. 0 is the fallback given
        /// to a '$' lookup.
        /// </summary>
        public ParameterValue Offset { get; set; }

        public OffsetComponent()
        {
            Offset = new ParameterValue();
        }

        public override void Activate()
        {
            // Saved so the shift below applies only while the children activate.
            Vector prevPosition = ComponentProperties.GetVector(ComponentVectorType.TargetPosition);
            // Example: TargetPosition (10,0,0), Direction (0,1,0) and a resolved offset of 3 give
            // the children (10,3,0).
            ComponentProperties.SetVector(ComponentVectorType.TargetPosition, ComponentProperties.GetVector(ComponentVectorType.TargetPosition) + ComponentProperties.GetVector(ComponentVectorType.Direction) * ComponentProperties.GetMultiplier(ParameterValue.GetValue(Offset, ComponentProperties, 0), ComponentMultiplierType.Offset));

            ActivateComponents(currentComponentList);
            
            // The restore is required because the properties are shared. Without it the shift
            // would add up, giving (10,6,0) on the next pass in the example above.
            ComponentProperties.SetVector(ComponentVectorType.TargetPosition, prevPosition);
        }

        public override void Tick()
        {
            Vector prevPosition = ComponentProperties.GetVector(ComponentVectorType.TargetPosition);
            ComponentProperties.SetVector(ComponentVectorType.TargetPosition, ComponentProperties.GetVector(ComponentVectorType.TargetPosition) + ComponentProperties.GetVector(ComponentVectorType.Direction) * ComponentProperties.GetMultiplier(ParameterValue.GetValue(Offset, ComponentProperties, 0), ComponentMultiplierType.Offset));

            // Children tick against the shifted position. The offset is resolved again every tick,
            // so a '$' or '!' value that changes is picked up.
            TickComponents(currentComponentList);

            ComponentProperties.SetVector(ComponentVectorType.TargetPosition, prevPosition);
        }

        public override void Deactivate()
        {
            // Base teardown runs before the shift, so only the child deactivation below sees the
            // shifted position.
            base.Deactivate();

            Vector prevPosition = Vector.Zero;
            // If ComponentProperties is null, the children deactivate with no shift and nothing is
            // restored.
            if (ComponentProperties != null)
            {
                prevPosition = ComponentProperties.GetVector(ComponentVectorType.TargetPosition);
                ComponentProperties.SetVector(ComponentVectorType.TargetPosition, ComponentProperties.GetVector(ComponentVectorType.TargetPosition) + ComponentProperties.GetVector(ComponentVectorType.Direction) * ComponentProperties.GetMultiplier(ParameterValue.GetValue(Offset, ComponentProperties, 0), ComponentMultiplierType.Offset));
            }

            DeactivateComponents(currentComponentList);

            if (ComponentProperties != null)
            {
                ComponentProperties.SetVector(ComponentVectorType.TargetPosition, prevPosition);
            }
        }

        public override void Render()
        {
            base.Render();

            // Render shifts the interpolated position by the interpolated direction and leaves the
            // tick-rate TargetPosition untouched.
            Vector prevPosition = ComponentProperties.GetVector(ComponentVectorType.TargetPositionInterpolated);
            ComponentProperties.SetVector(ComponentVectorType.TargetPositionInterpolated, ComponentProperties.GetVector(ComponentVectorType.TargetPositionInterpolated) + ComponentProperties.GetVector(ComponentVectorType.DirectionInterpolated) * ComponentProperties.GetMultiplier(ParameterValue.GetValue(Offset, ComponentProperties, 0), ComponentMultiplierType.Offset));

            RenderComponents(currentComponentList);

            ComponentProperties.SetVector(ComponentVectorType.TargetPositionInterpolated, prevPosition);
        }

        public override Delta.Utilities.Xml.XmlNode SaveToXml(Delta.Utilities.Xml.XmlNode parentNode, Delta.Utilities.Xml.XmlInfo info)
        {
            var node = base.SaveToXml(parentNode, info);
            NumberFormatInfo numberInfo = CultureInfo.InvariantCulture.NumberFormat;

            node.AddAttribute(OffsetProperty, Offset.ToString());

            return node;
        }

        public override void LoadFromXml(Delta.Utilities.Xml.XmlNode node, Delta.Utilities.Xml.XmlInfo info)
        {
            base.LoadFromXml(node, info);
            NumberFormatInfo numberInfo = CultureInfo.InvariantCulture.NumberFormat;

            Offset = ParameterValue.Parse(node.GetAttribute(OffsetProperty));
        }

        public override void WriteToStream(BinaryWriter writer, SoulcraftArenaServerDatatypes.ReadWriteMode mode)
        {
            base.WriteToStream(writer, mode);

            // Offset is streamed only in Global mode, after the base data, which is the order
            // ReadFromStream expects.
            if (mode == ReadWriteMode.Global)
            {
                Offset.WriteToStream(writer, mode);
            }
        }

        public override void ReadFromStream(BinaryReader reader, ReadWriteMode mode)
        {
            base.ReadFromStream(reader, mode);

            if (mode == ReadWriteMode.Global)
            {
                Offset.ReadFromStream(reader, mode);
            }
        }

        public override BaseComponent Clone()
        {
            var component = base.Clone() as OffsetComponent;

            // Gives the clone its own parameter so that reading one in place from a stream does
            // not alter the other.
            component.Offset = Offset.Clone() as ParameterValue;

            return component;
        }
    }
}
