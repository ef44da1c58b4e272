using SoulcraftArena.Entities.Projectiles;
using SoulcraftArena.Entities.Units;
using SoulcraftArenaServerDatatypes;

namespace SoulcraftArena.Components
{
    /// <summary>
    /// Represents an apply, which makes the unit the target unit of the caster.
    /// </summary>
    public class TargetUnitApply : BaseTargetApply
    {

        #region Apply

        /// <summary>
        /// Dead or inactive units are ignored; the caster keeps its current target.
        /// </summary>
        public override void Apply(BaseUnit unit)
        {
            if (unit == null || unit.IsDead || !unit.IsActive)
            {
                return;
            }

            BaseUnit targetUnit = this.Component.ComponentProperties.GetUnit(ComponentUnitType.Caster);
            if (targetUnit != null)
            {
                targetUnit.TargetUnit = unit;
            }
        }

        #endregion
    }
}
