/*
 * Joining progress: undefined, invited, then accepted.
 */
namespace SoulcraftArena.Social.Friends
{
    public enum JoinGameState
    {
        Undefined,
        Invited,
        Accepted
    }
}
