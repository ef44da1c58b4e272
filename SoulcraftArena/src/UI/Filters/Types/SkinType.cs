/*
 * Skin filter with a single member, All.
 */
namespace SoulcraftArena.UI.Filters.Types
{
    public enum SkinType
    {
        All,
    }
}
