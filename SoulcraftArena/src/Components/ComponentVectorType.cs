/*
 * Names vector sources: target position or direction, each raw or interpolated.
 */
namespace SoulcraftArena.Components
{
    public enum ComponentVectorType
    {
        TargetPosition,
        TargetPositionInterpolated,
        Direction,
        DirectionInterpolated
    }
}
