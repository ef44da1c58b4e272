using SoulcraftArena.Entities.Projectiles;
using SoulcraftArena.Entities.Units;
using SoulcraftArenaServerDatatypes;

namespace SoulcraftArena.Components
{
    /// <summary>
    /// Represents an apply, which sets the component's target position to the position of the unit.
    /// </summary>
    public class TargetPositionApply : BaseTargetApply
    {

        #region Apply

        /// <summary>
        /// Dead or inactive units are ignored, so the target position keeps its previous value.
        /// </summary>
        public override void Apply(BaseUnit unit)
        {
            if (unit == null || unit.IsDead || !unit.IsActive)
            {
                return;
            }

            this.Component.ComponentProperties.SetVector(ComponentVectorType.TargetPosition, unit.Position);
        }

        #endregion

    }
}
