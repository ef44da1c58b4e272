/*
 * Weights a unit by the absolute angle between the caster's facing and the direction toward that
 * unit.
 */
using System;

using Delta.Utilities.Datatypes;
using Delta.Utilities.Helpers;
using Delta.Utilities.Xml;

using SoulcraftArena.Entities.Units;
using SoulcraftArena.Entities.Units.Enemies.LaneCreeps;
using SoulcraftArena.Entities.Units.Player;
using SoulcraftArena.Helpers;
using SoulcraftArenaServerDatatypes;

namespace SoulcraftArena.Components
{
  /// <summary>
  /// ViewAngleWeight weights units over the way they are viewed by the caster.
  /// </summary>
  public class ViewAngleWeight : BaseWeight
  {
    #region Override

    public override float Weight(BaseUnit unit)
    {
      BaseUnit caster = ComponentProperties.GetUnit(ComponentUnitType.Caster);
      if (caster == null)
      {
        return 0;
      }

      Vector direction = caster.Direction;
      Vector diff = caster.Position - unit.Position;
      diff.Normalize();

      float dirAngle = AngleHelper.AngleFromDirection(direction);
      float unitAngle = AngleHelper.AngleFromDirection(diff);
      // diff points from the unit back to the caster, so adding 180 to the facing angle lines the
      // two up. A unit straight ahead gives 0 and one directly behind gives 180; with no caster
      // the weight is 0.
      float angle = MathHelper.Abs(AngleHelper.DeltaBetweenAngles(dirAngle + 180, unitAngle));
      return angle;
    }

    #endregion
  }
}
