/*
 * Tower movement states. Static is zero, so it is the default.
 */
namespace SoulcraftArena.Entities.Units.Enemies.Towers
{
    public enum TowerStates
    {
        Static,
        Moving
    }
}
