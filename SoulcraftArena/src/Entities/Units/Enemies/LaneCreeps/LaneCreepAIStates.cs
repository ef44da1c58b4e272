/*
 * Lane creep approach states. None is last, so the zero default is WalkOnLane.
 */
namespace SoulcraftArena.Entities.Units.Enemies.LaneCreeps
{
    public enum EnemyApproachStates
    {
        WalkOnLane,
        WalkToEnemy,
        Attack,
        None
    }
}
