/*
 * Selects a comparison: greater, less, either with equality, or equal.
 */
namespace SoulcraftArena.Components
{
    public enum CheckType
    {
        MoreThan,
        LessThan,
        MoreOrEqualsThan,
        LessOrEqualsThan,
        Equals
    }
}
