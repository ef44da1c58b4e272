/*
 * Names component value kinds: damage, level and caster level.
 */
namespace SoulcraftArena.Components
{
    public enum ComponentValueType
    {
        Damage,
        Level,
        CasterLevel
    }
}
