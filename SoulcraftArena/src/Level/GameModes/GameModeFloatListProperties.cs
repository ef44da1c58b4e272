namespace SoulcraftArena.Level.GameModes
{
    /// <summary>
    /// Its one entry holds a comma separated list with one float per team.
    /// </summary>
    public enum GameModeFloatListProperties
    {
        /// <summary>
        /// Table for experience distribution per team. Separated by commas for every team.
        /// </summary>
        RelativeTeamFactorTable
    }
} // namespace SoulcraftArena.Level.GameModes
