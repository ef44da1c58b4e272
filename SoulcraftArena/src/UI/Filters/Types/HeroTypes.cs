/*
 * Hero filters: all, owned, and six hero roles.
 */
namespace SoulcraftArena.UI.Filters.Types
{
    public enum HeroTypes
    {
        All,
        Owned,
        Fighter,

        Ranged,

        Mage,
        Tank,
        Assassin,

        Support
    }
}
