namespace SoulcraftArena.Level.GameModes
{
    /// <summary>
    /// Each entry holds a comma separated list of long values.
    /// </summary>
    public enum GameModeLongListProperties
    {
        /// <summary>
        /// Table for experience level thresholds. Separated by commas for every level.
        /// </summary>
        XPTable,

        /// <summary>
        /// Members follow declaration order; XPBoostTable is the second entry.
        /// </summary>
        XPBoostTable
    }
} // namespace SoulcraftArena.Level.GameModes
