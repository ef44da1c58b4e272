/*
 * Collision groups for units. Undefined is zero and so the default.
 */
namespace SoulcraftArena.Entities.Units
{
    public enum UnitCollisionGroup
    {
        Undefined,
        Players,
        Turrets,
        LaneMinions,
        JungleCreeps,
        EliteMinions,
        Environment
    }
}
