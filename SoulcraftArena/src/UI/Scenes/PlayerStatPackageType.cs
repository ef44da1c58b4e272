/*
 * Kinds of player stat package: experience, soul and gold.
 */
namespace SoulcraftArena.UI.Scenes
{
    public enum PlayerStatPackageType
    {
        Experience,
        Soul,
        Gold
    }
}
