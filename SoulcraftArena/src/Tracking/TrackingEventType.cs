/*
 * Tracked event kinds covering game start, downloads, levels, purchases, ads, feedback,
 * registration and match results.
 */
namespace SoulcraftArena.Tracking
{
    public enum TrackingEventType
    {
        GameStart,
        ConnectToLobby,
        InputDevice,
        DownloadStart,
        DownloadEnd,
        LevelStart,
        LevelEnd,
        LevelFailed,

        Purchase,
        BuyForGold,
        BuyForSouls,

        AdClicked,
        InterstitialOpened,
        FeedbackCollected,

        Register,
        NewAccount,

        MatchResultEnd,
        HeroResultEnd,

        ReceiveGold,
    }
}
