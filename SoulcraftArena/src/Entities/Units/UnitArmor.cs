/*
 * Unit armor kinds. Default is zero, so unset armor reads as Default.
 */
namespace SoulcraftArena.Entities.Units
{
    public enum UnitArmor
    {
        Default,
        Fortified
    }
}
