/*
 * Chooses a direction: the component's own, caster to unit, or component to unit.
 */
namespace SoulcraftArena.Components
{
    public enum DirectionType
    {
        ComponentDirection,
        CasterToUnit,
        ComponentToUnit
    }
}
