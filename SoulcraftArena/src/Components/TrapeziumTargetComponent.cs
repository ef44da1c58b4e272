/*
 * Picks target units inside a trapezium that starts at the target position and extends along the
 * target direction. FillUnitList builds the shape from three size parameters and collects the
 * active, living units of the caster's level that fall inside it. It sorts the hits by their
 * UnitDistance ordering, built from the squared distance, and appends them to UnitList. It then
 * makes sure a team filter and a max-units filter sit at the front of FilterList. Render redraws
 * the same corners for debugging, and the XML, stream and clone overrides carry the three sizes
 * plus the max-units count.
 */
using System;
using System.Collections.Generic;
using System.IO;

using Delta.Graphics;
using Delta.Rendering.Basics.Drawing;
using Delta.Utilities;
using Delta.Utilities.Datatypes;
using Delta.Utilities.Helpers;
using Delta.Utilities.Xml;

using SoulcraftArena.Engine;
using SoulcraftArena.Entities;
using SoulcraftArena.Entities.Units;
using SoulcraftArena.Entities.Units.Player;
using SoulcraftArena.Helpers;
using SoulcraftArenaServerDatatypes;

namespace SoulcraftArena.Components
{
  /// <summary>
  /// TrapeziumTargetComponent is a component which targets 
  /// units in a trapezium shaped area next to the caster.
  /// </summary>
  public class TrapeziumTargetComponent : BaseTargetComponent
  {
    #region Private class data

    /// <summary>
    /// XML attribute names; MaxEnemies stores the count of the built-in max-units filter rather
    /// than a field of this class.
    /// </summary>
    private const string BaseWidthProperty = "BaseWidth";
    private const string TopWidthProperty = "TopWidth";
    private const string HeightProperty = "Height";
    private const string MaxEnemiesProperty = "MaxEnemies";

    #endregion

    #region Public class data

    /// <summary>
    /// Sizes of the shape: BaseWidth is the edge through the target position, and TopWidth is the
    /// edge Height units further along the direction. Unset values fall back to 1 before the
    /// multipliers are applied.
    /// </summary>
    public ParameterValue BaseWidth;
    public ParameterValue TopWidth;
    public ParameterValue Height;

    #endregion

    #region Private data members

    /// <summary>
    /// Built-in filters that FillUnitList inserts into FilterList; of these, only maxUnitFilter's
    /// count is saved, loaded, streamed and cloned.
    /// </summary>
    private MaxUnitsFilter maxUnitFilter;
    private TeamFilter teamFilter;

    #endregion

    #region Constructor / Destructor

    /// <summary>
    /// Creates a new instance of TrapeziumTargetComponent.
    /// </summary>
    public TrapeziumTargetComponent()
    {
      BaseWidth = new ParameterValue();
      TopWidth = new ParameterValue();
      Height = new ParameterValue();
      maxUnitFilter = new MaxUnitsFilter();
      teamFilter = new TeamFilter();
      // Defaults: at most 5 units, with enemies kept and allies dropped.
      maxUnitFilter.Count.Value = 5;
      teamFilter.KeepAllies.Value = false;
      teamFilter.KeepEnemies.Value = true;
    }

    #endregion

    #region Override

    protected override void FillUnitList()
    {
      base.FillUnitList();

      BaseUnit caster = ComponentProperties.GetUnit(ComponentUnitType.Caster);
      // Without a caster or a level to scan, the list stays as the base call left it and no
      // filters are added.
      if (caster == null || caster.ParentLevel == null)
      {
        return;
      }

      List<UnitDistance> unitsInTrapezium = new List<UnitDistance>();
      Vector targetPosition = ComponentProperties.GetVector(ComponentVectorType.TargetPosition);
      Vector direction = ComponentProperties.GetVector(ComponentVectorType.Direction);
      // The side vector is the cross product with the Z axis, so it lies in the ground plane at
      // right angles to the direction. Both vectors are normalized afterwards, so their input
      // lengths do not matter.
      Vector directionRight = Vector.Cross(Vector.UnitZ, direction);
      direction.Normalize();
      directionRight.Normalize();

      // Each size is the parameter value, with 1 passed as the fallback, run through GetMultiplier
      // with its own multiplier type.
      float topWidth = ComponentProperties.GetMultiplier(ParameterValue.GetValue(TopWidth, ComponentProperties, 1f), ComponentMultiplierType.TopWidth);
      float baseWidth = ComponentProperties.GetMultiplier(ParameterValue.GetValue(BaseWidth, ComponentProperties, 1f), ComponentMultiplierType.BaseWidth);
      float height = ComponentProperties.GetMultiplier(ParameterValue.GetValue(Height, ComponentProperties, 1f), ComponentMultiplierType.Height);
      // The top corners sit height along the direction and half the top width to either side; the
      // base corners sit on the target position, half the base width to either side. Example:
      // target at the origin, direction +X, height 4, top width 2 and base width 6 give top
      // corners at (4, ±1) and base corners at (0, ±3).
      Vector topLeft = targetPosition + direction * height + directionRight * (topWidth * 0.5f);
      Vector topRight = targetPosition + direction * height - directionRight * (topWidth * 0.5f);
      Vector baseLeft = targetPosition + directionRight * (baseWidth * 0.5f);
      Vector baseRight = targetPosition - directionRight * (baseWidth * 0.5f);

      // building a bounding cone for better performance
      float angle = MathHelper.Atan(topWidth * 0.5f, height) * 2.0f;
      // The slice's full angle is twice the angle of a top corner as seen from the target
      // position, so its edges pass through both top corners. The distance to a top corner is
      // passed with the target position to ForEachEntity2D as the search extent.
      float distance = (topLeft - targetPosition).Length;

      caster.ParentLevel.ForEachEntity2D(delegate(BaseEntity entity)
      {
        BaseUnit unit = entity as BaseUnit;
        // The caster itself, inactive units and dead units are never collected.
        if (unit != null && unit.IsActive && !unit.IsDead && unit != caster)
        {
          bool collision = false;
          // A unit counts when it lies in the slice or in one of the two side triangles. Each
          // triangle is formed by the target position, a base corner and the top corner on the
          // same side. The slice has no far end, so its outer limit comes only from the scan
          // around the target position.
          if (CollisionHelper.InsideUnlimitedSlice(targetPosition, direction, angle, unit.Position))
          {
            collision = true;
          }
          else if (IsPointInsideTriangle(unit.Position, targetPosition, topRight, baseRight))
          {
            collision = true;
          }
          else if (IsPointInsideTriangle(unit.Position, targetPosition, baseLeft, topLeft))
          {
            collision = true;
          }

          if (collision)
          {
            // The squared length keeps the same order as the true distance without a square root.
            float dist = (unit.Position - targetPosition).LengthSquared;
            unitsInTrapezium.Add(new UnitDistance(unit, dist));
          }
        }

        // Returns true for every entity, whether or not it was collected.
        return true;
      },
      targetPosition, distance);

      if (unitsInTrapezium.Count > 0)
      {
        // Hits are sorted by UnitDistance's own ordering before copying, so UnitList receives them
        // in that order after whatever the base call added.
        unitsInTrapezium.Sort();
      }

      foreach (UnitDistance distanceUnit in unitsInTrapezium)
      {
        UnitList.Add(distanceUnit.Unit);
      }

      // Each filter is inserted only if it is missing, so repeated calls add no duplicates.
      // Because teamFilter is inserted at index 0 second, it ends up ahead of maxUnitFilter when
      // both are added in one call.
      if (!FilterList.Contains(maxUnitFilter))
      {
        FilterList.Insert(0, maxUnitFilter);
      }
      if (!FilterList.Contains(teamFilter))
      {
        FilterList.Insert(0, teamFilter);
      }
    }

    private bool IsPointInsideTriangle(Vector point, Vector vertexA, Vector vertexB, Vector vertexC)
    {
      // or is the signed doubled area of the triangle; multiplying each edge test by it makes the
      // check work for either vertex order.
      float or = (vertexA.X - vertexC.X) * (vertexB.Y - vertexC.Y) - (vertexA.Y - vertexC.Y) * (vertexB.X - vertexC.X);

      // Each product is negative only when the point lies on the outer side of an edge, and zero
      // still counts as inside. Only X and Y are used. With collinear vertices or is zero, every
      // product is zero, and the method returns true.
      float val = ((vertexA.X - point.X) * (vertexB.Y - point.Y) - (vertexA.Y - point.Y) * (vertexB.X - point.X)) * or;
      if (val < 0)
        return false;

      val = ((vertexB.X - point.X) * (vertexC.Y - point.Y) - (vertexB.Y - point.Y) * (vertexC.X - point.X)) * or;
      if (val < 0)
        return false;

      val = ((vertexC.X - point.X) * (vertexA.Y - point.Y) - (vertexC.Y - point.Y) * (vertexA.X - point.X)) * or;
      if (val < 0)
        return false;

      return true;
    }

    public override void Render()
    {
      base.Render();

      // Draws the four edges of the exact trapezium from the same corner math as FillUnitList, not
      // the slice used for the hit test.
      if (Setup.RenderDebug)
      {
        Vector targetPosition = ComponentProperties.GetVector(ComponentVectorType.TargetPosition);
        Vector direction = ComponentProperties.GetVector(ComponentVectorType.Direction);
        Vector directionRight = Vector.Cross(Vector.UnitZ, direction);
        direction.Normalize();
        directionRight.Normalize();

        float topWidth = ComponentProperties.GetMultiplier(ParameterValue.GetValue(TopWidth, ComponentProperties, 1f), ComponentMultiplierType.TopWidth);
        float baseWidth = ComponentProperties.GetMultiplier(ParameterValue.GetValue(BaseWidth, ComponentProperties, 1f), ComponentMultiplierType.BaseWidth);
        float height = ComponentProperties.GetMultiplier(ParameterValue.GetValue(Height, ComponentProperties, 1f), ComponentMultiplierType.Height);
        Vector topLeft = targetPosition + direction * height + directionRight * (topWidth * 0.5f);
        Vector topRight = targetPosition + direction * height - directionRight * (topWidth * 0.5f);
        Vector baseLeft = targetPosition + directionRight * (baseWidth * 0.5f);
        Vector baseRight = targetPosition - directionRight * (baseWidth * 0.5f);

        Line.Draw(topLeft, topRight, Color.Red);
        Line.Draw(topRight, baseRight, Color.Red);
        Line.Draw(baseRight, baseLeft, Color.Red);
        Line.Draw(baseLeft, topLeft, Color.Red);
      }
    }

    public override XmlNode SaveToXml(XmlNode parentNode, XmlInfo info)
    {
      XmlNode node = base.SaveToXml(parentNode, info);

      node.AddAttribute(BaseWidthProperty, BaseWidth.ToString());
      node.AddAttribute(TopWidthProperty, TopWidth.ToString());
      node.AddAttribute(HeightProperty, Height.ToString());
      // The max-units count is written under the MaxEnemies attribute.
      node.AddAttribute(MaxEnemiesProperty, maxUnitFilter.Count.ToString());

      return node;
    }

    public override void LoadFromXml(XmlNode node, XmlInfo info)
    {
      base.LoadFromXml(node, info);

      // Each parameter is replaced by a freshly parsed object, not updated in place.
      BaseWidth = ParameterValue.Parse(node.GetAttribute(BaseWidthProperty, false));
      TopWidth = ParameterValue.Parse(node.GetAttribute(TopWidthProperty, false));
      Height = ParameterValue.Parse(node.GetAttribute(HeightProperty, false));
      maxUnitFilter.Count = ParameterInteger.Parse(node.GetAttribute(MaxEnemiesProperty, false));
    }

    public override void WriteToStream(BinaryWriter writer, ReadWriteMode mode)
    {
      base.WriteToStream(writer, mode);

      // The parameters travel only in Data mode, in the same order that ReadFromStream reads them
      // back.
      if (mode == ReadWriteMode.Data)
      {
        BaseWidth.WriteToStream(writer, mode);
        TopWidth.WriteToStream(writer, mode);
        Height.WriteToStream(writer, mode);
        maxUnitFilter.Count.WriteToStream(writer, mode);
      }
    }

    public override void ReadFromStream(BinaryReader reader, ReadWriteMode mode)
    {
      base.ReadFromStream(reader, mode);

      if (mode == ReadWriteMode.Data)
      {
        BaseWidth.ReadFromStream(reader, mode);
        TopWidth.ReadFromStream(reader, mode);
        Height.ReadFromStream(reader, mode);
        maxUnitFilter.Count.ReadFromStream(reader, mode);
      }
    }

    public override BaseComponent Clone()
    {
      // Replaces the copy's size parameters and max-units count with clones of this instance's
      // values.
      TrapeziumTargetComponent component = base.Clone() as TrapeziumTargetComponent;
      component.BaseWidth = BaseWidth.Clone() as ParameterValue;
      component.TopWidth = TopWidth.Clone() as ParameterValue;
      component.Height = Height.Clone() as ParameterValue;
      component.maxUnitFilter.Count = maxUnitFilter.Count.Clone() as ParameterInteger;
      return component;
    }

    #endregion
  }
}
