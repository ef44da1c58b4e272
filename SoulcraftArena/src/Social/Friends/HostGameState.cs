/*
 * Hosting progress: none, invitation sent, then joined.
 */
namespace SoulcraftArena.Social.Friends
{
    public enum HostGameState
    {
        None,
        InvitationSent,
        Joined
    }
}
