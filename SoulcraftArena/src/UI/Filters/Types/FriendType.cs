/*
 * Friend list filters: all, recently played, online and offline.
 */
namespace SoulcraftArena.UI.Filters.Types
{
    public enum FriendType
    {
        All,

        RecentlyPlayed,
        Online,
        Offline
    }

}
