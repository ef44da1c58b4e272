/*
 * Friend search progress: default, searching, success or failure.
 */
namespace SoulcraftArena.Social.Friends
{
    public enum FriendSearchState
    {
        Default,
        Searching,
        Success,
        Failure
    }
}
