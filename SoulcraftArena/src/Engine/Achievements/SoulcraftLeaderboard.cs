/*
 * Names the three leaderboards: Wins, MXP and AccountLevel.
 */
namespace SoulcraftArena.Engine.Achievements
{
    public enum SoulcraftLeaderboard
    {
        Wins,
        MXP,
        AccountLevel
    }
}
