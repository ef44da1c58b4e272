/*
 * Records a unit hit by a given projectile at a position, with a countdown that starts at 10 and
 * drops by the engine's tick delta on each Update call.
 */
using Delta.Utilities.Datatypes;
using Delta.Engine;
using SoulcraftArena.Entities.Units;

namespace SoulcraftArena.Skills
{
    public class HitProjectile
    {
        public int ProjectileId { get; set; }
        public BaseUnit Unit { get; set; }
        public Vector Position { get; set; }
        public float RemainingTime { get; private set; }

        public HitProjectile(int projectileId, BaseUnit unit, Vector position)
        {
            RemainingTime = 10f;
            ProjectileId = projectileId;
            Unit = unit;
            Position = position;
        }

        public void Update()
        {
            RemainingTime -= Time.TickDelta;
        }
    }
}
