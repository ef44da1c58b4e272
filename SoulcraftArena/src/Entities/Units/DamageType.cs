/*
 * Three damage kinds: physical, magical and direct. Physical is the zero default.
 */
namespace SoulcraftArena.Entities.Units
{
    public enum DamageType
    {
        Physical,
        Magical,
        Direct
    }
}
