/*
 * Kinds of unit for distribution: player, lane creep, jungle creep and tower.
 */
namespace SoulcraftArena.Level.Distribution
{
    public enum UnitType
    {
        Player,
        LaneCreep,
        JungleCreep,
        Tower,
    }
}
