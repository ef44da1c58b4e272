/*
 * Adds the caster's current target unit to the component's unit list, and retries on every tick
 * until the caster has a target. FillUnitList resets the flags and tries once, and Tick keeps
 * trying before it runs the base tick.
 */
using SoulcraftArena.Entities.Units;

namespace SoulcraftArena.Components
{
    public class TargetUnitTargetComponent : BaseTargetComponent
    {
        private bool targetChecked;

        protected override void FillUnitList()
        {
            base.FillUnitList();

            targetChecked = false;

            // Stays true until a target is found, when AddTargetToUnitList clears it.
            noTargetChecked = true;

            AddTargetToUnitList();
        }

        public override void Tick()
        {
            if(!targetChecked)
            {
                AddTargetToUnitList();
            }

            base.Tick();
        }

        private void AddTargetToUnitList()
        {
            BaseUnit caster = ComponentProperties.GetUnit(ComponentUnitType.Caster);

            if(caster != null && caster.TargetUnit != null)
            {
                targetChecked = true;
                noTargetChecked = false;

                UnitList.Add(caster.TargetUnit);
            }
        }
    }
}
