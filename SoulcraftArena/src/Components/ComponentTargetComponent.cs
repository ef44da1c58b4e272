/*
 * Adds the unit stored as Target to the base unit list. If no Target is set when the list is
 * filled, each Tick retries until one appears, then stops retrying.
 */
using Delta.Utilities.Xml;
using SoulcraftArena.Entities.Units;
using SoulcraftArenaServerDatatypes;

namespace SoulcraftArena.Components
{
    public class ComponentTargetComponent : BaseTargetComponent
    {
        private bool targetChecked;
        
        protected override void FillUnitList()
        {
            base.FillUnitList();
            // Resetting the flag on every fill lets a refilled list pick up the Target again.
            targetChecked = false;
            noTargetChecked = true;
            AddTargetToUnitList();
        }

        public override void Tick()
        {
            // Runs before base.Tick so that a Target set since the last fill is already in
            // UnitList when the base tick uses it.
            if(!targetChecked)
                AddTargetToUnitList();
            
            base.Tick();
        }

        void AddTargetToUnitList()
        {
            var target = ComponentProperties.GetUnit(ComponentUnitType.Target);
            if (target != null)
            {
                targetChecked = true;
                noTargetChecked = false;
                UnitList.Add(target);
            }
        }
    }
}
