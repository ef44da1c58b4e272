/*
 * Records a live, active unit as the Target in the owning component's properties. Null, dead or
 * inactive units are ignored and leave any earlier Target in place.
 */
using Delta.Utilities.Xml;
using SoulcraftArena.Helpers;
using SoulcraftArenaServerDatatypes;

namespace SoulcraftArena.Components
{
    public class ComponentTargetApply : BaseTargetApply
    {

        public override void Apply(Entities.Units.BaseUnit unit)
        {
            if (unit == null || unit.IsDead || !unit.IsActive)
                return;
            
            Component.ComponentProperties.SetUnit(ComponentUnitType.Target, unit);
        }
    }
}
