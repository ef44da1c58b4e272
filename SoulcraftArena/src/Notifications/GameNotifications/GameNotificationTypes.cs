/*
 * Byte-backed kinds of in-game notification, from unclaimed account rewards to website hints.
 */
namespace SoulcraftArena.Notifications.GameNotifications
{
    public enum GameNotificationTypes : byte
    {
        UnclaimedAccountReward,
        FriendInvite,
        GameInvite,
        TutorialAdvice,
        ExternalWebsiteHint,
    }
}
