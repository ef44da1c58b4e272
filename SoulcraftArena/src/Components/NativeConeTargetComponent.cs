/*
 * Collects the units inside a cone whose apex is the component's TargetPosition and whose axis is
 * its Direction. A 2D entity query around that point, limited by the scaled radius, supplies the
 * candidates. Each candidate must be active, alive, not the caster, and inside a slice of the
 * scaled angle. Matching units are sorted by squared distance from the apex and then appended to
 * UnitList. Radius and Angle are saved to XML and whole-class streams and deep-copied by Clone.
 * The server handles synchronization.
 */
namespace SoulcraftArena.Components
{
    using System.Collections.Generic;
    using System.IO;
    using Delta.Engine;
    using Delta.Utilities.Datatypes;
    using Delta.Utilities.Xml;
    using SoulcraftArena.Engine;
    using SoulcraftArena.Entities;
    using SoulcraftArena.Entities.Units;
    using SoulcraftArenaServerDatatypes;
    using SoulcraftArena.Helpers;

    public class NativeConeTargetComponent : BaseTargetComponent
    {
        #region Constants
        private const string RadiusProperty = "Radius";
        private const string AngleProperty = "Angle";
        #endregion

        public override ServerSynchronizationMode ServerSynchronizationMode
        {
            get { return ServerSynchronizationMode.HandleByServer; }
        }

        public ParameterValue Radius { get; set; }
        public ParameterValue Angle { get; set; }

        public NativeConeTargetComponent()
        {
            this.Radius = new ParameterValue();
            this.Angle = new ParameterValue();
        }

        #region BaseComponent members
        protected override void FillUnitList()
        {
            base.FillUnitList();

            BaseUnit source = this.ComponentProperties.GetUnit(ComponentUnitType.Caster);

            // Without a caster or a level, nothing beyond the base fill is added.
            if (source == null || source.ParentLevel == null) return;

            List<UnitDistance> unitsInCone = new List<UnitDistance>();

            Vector position = this.ComponentProperties.GetVector(ComponentVectorType.TargetPosition);

            Vector direction = this.ComponentProperties.GetVector(ComponentVectorType.Direction);

            // Angle and radius each pass through their own multiplier type, ConeAngle and
            // ConeRadius.
            float angle = this.ComponentProperties.GetMultiplier(ParameterValue.GetValue(this.Angle, this.ComponentProperties, 90), ComponentMultiplierType.ConeAngle);

            float radius = this.ComponentProperties.GetMultiplier(ParameterValue.GetValue(this.Radius, this.ComponentProperties, 4), ComponentMultiplierType.ConeRadius);

            // The radius is given only to the spatial query. The slice test receives no distance,
            // so the query alone limits range.
            source.ParentLevel.ForEachEntity2D((entity) =>
            {
                BaseUnit unit = entity as BaseUnit;

                // The caster is excluded by reference, but the cone starts at TargetPosition
                // rather than at the caster.
                if (unit != null && unit.IsActive && !unit.IsDead && unit != source)
                {
                    if (CollisionHelper.InsideUnlimitedSlice(position, direction, angle, unit.Position))
                    {
                        // Squared length avoids a square root and keeps the same ordering. Units 3
                        // and 4 away store 9 and 16.
                        float currentDistance = (unit.Position - position).LengthSquared;

                        unitsInCone.Add(new UnitDistance(unit, currentDistance));
                    }
                }
                return true;
            }, position, radius);

            // The order comes from UnitDistance's own comparison; the guard skips sorting an empty
            // list.
            if (unitsInCone.Count > 0) unitsInCone.Sort();

            foreach (UnitDistance distance in unitsInCone)
            {
                this.UnitList.Add(distance.Unit);
            }

        }

        public override XmlNode SaveToXml(XmlNode parentNode, XmlInfo info)
        {
            XmlNode node = base.SaveToXml(parentNode, info);

            node.AddAttribute(RadiusProperty, this.Radius.ToString());

            node.AddAttribute(AngleProperty, this.Angle.ToString());

            return node;
        }

        public override void LoadFromXml(XmlNode node, XmlInfo info)
        {
            base.LoadFromXml(node, info);

            // Each load replaces both ParameterValue objects with freshly parsed ones.
            this.Radius = ParameterValue.Parse(node.GetAttribute(RadiusProperty, false));

            this.Angle = ParameterValue.Parse(node.GetAttribute(AngleProperty, false));
        }

        public override void WriteToStream(BinaryWriter writer, ReadWriteMode mode)
        {
            base.WriteToStream(writer, mode);

            if (mode == ReadWriteMode.WholeClass)
            {
                // The write order, Radius then Angle, must match ReadFromStream.
                this.Radius.WriteToStream(writer, mode);

                this.Angle.WriteToStream(writer, mode);
            }
        }

        public override void ReadFromStream(BinaryReader reader, ReadWriteMode mode)
        {
            base.ReadFromStream(reader, mode);

            if (mode == ReadWriteMode.WholeClass)
            {
                this.Radius.ReadFromStream(reader, mode);

                this.Angle.ReadFromStream(reader, mode);
            }
        }

        public override BaseComponent Clone()
        {
            NativeConeTargetComponent clone = base.Clone() as NativeConeTargetComponent;

            // Both values are cloned so the copy does not share them with this component.
            clone.Radius = this.Radius.Clone() as ParameterValue;

            clone.Angle = this.Angle.Clone() as ParameterValue;

            return clone;
        }
        #endregion
    }
}
