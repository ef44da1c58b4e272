/*
 * Keys for per-mode lists of banned heroes, titans and items.
 */
namespace SoulcraftArena.Level.GameModes
{
    public enum GameModeTypeListProperties
    {
        BannedHeroes,
        BannedTitans,
        BannedActiveItems,
        BannedShopItems
    }
}
