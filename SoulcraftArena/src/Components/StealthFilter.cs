/*
 * Removes stealthed units the caster cannot see: a unit passes if it lacks Stealth, has Revealed,
 * or is on the caster's team. With no caster the result is empty.
 */
using SoulcraftArena.Entities.Units;
using System.Collections.Generic;

namespace SoulcraftArena.Components
{
    public class StealthFilter : BaseFilter
    {
        #region Filter

        public override IList<BaseUnit> Filter(IList<BaseUnit> unitList)
        {
            IList<BaseUnit> result = new List<BaseUnit>();

            BaseUnit casterUnit = ComponentProperties.GetUnit(ComponentUnitType.Caster);
            if (casterUnit != null)
            {
                foreach (BaseUnit unit in unitList)
                {
                    // Teammates pass even while stealthed and not revealed.
                    if (!unit.StatProperties.HasBuff(BuffType.Stealth) ||
                        unit.StatProperties.HasBuff(BuffType.Revealed) ||
                        unit.Team == casterUnit.Team)
                    {
                        result.Add(unit);
                    }
                }
            }

            return result;
        }

        #endregion
    }
}
