/*
 * Adds the caster, when present, to the unit list after the base has filled it.
 */
using SoulcraftArena.Entities.Units;

namespace SoulcraftArena.Components
{
    public class CasterTargetComponent : BaseTargetComponent
    {
        protected override void FillUnitList()
        {
            base.FillUnitList();

            BaseUnit caster = this.ComponentProperties.GetUnit(ComponentUnitType.Caster);
            if (caster != null)
            {
                this.UnitList.Add(caster);
            }
        }
    }
}
