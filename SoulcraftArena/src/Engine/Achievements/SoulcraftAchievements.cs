/*
 * Achievement identifiers, sorted into three name-prefix groups: wins, level and kills.
 */
namespace SoulcraftArena.Engine.Achievements
{
    /// <summary>
    /// The 17 members are numbered 0 to 16 in declaration order, so Level_Toddler is 4 and
    /// Kills_Rampage is 13.
    /// </summary>
    public enum SoulcraftAchievements
    {
        // Wins
        Wins_FirstWin,
        Wins_Winner,
        Wins_Champion,
        Wins_Legend,

        // Level
        Level_Toddler,
        Level_Junior,
        Level_Apprentice,
        Level_Senior,
        Level_Expert,
        Level_Master,
        Level_Veteran,
        Level_Professional,
        Level_Immortal,

        // Kills
        Kills_Rampage,
        Kills_Carnage,
        Kills_Massacre,
        Kills_Bloodbath,
    }
}
