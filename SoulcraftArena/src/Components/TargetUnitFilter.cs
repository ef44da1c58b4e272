/*
 * Narrows a unit list to the component's target unit.
 */
using SoulcraftArena.Entities.Units;
using System.Collections.Generic;

namespace SoulcraftArena.Components
{
    public class TargetUnitFilter : BaseFilter
    {
        #region Filter

        public override IList<BaseUnit> Filter(IList<BaseUnit> unitList)
        {
            BaseUnit targetUnit = ComponentProperties.GetUnit(ComponentUnitType.Target);
            // Without a target unit the input list is returned unchanged, not copied.
            if (targetUnit == null) { return unitList; }

            IList<BaseUnit> result = new List<BaseUnit>();

            // A target missing from the input yields an empty list.
            if (unitList.Contains(targetUnit))
            {
                result.Add(targetUnit);
            }

            return result;
        }

        #endregion
    }
}
