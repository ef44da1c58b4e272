namespace SoulcraftArena.Memory
{
    /// <summary>
    /// Specifies types of memory categories.
    /// </summary>
    public enum MemoryCategoryType
    {
        /// <summary>
        /// The last units that attacked the corresponding unit (5 sec).
        /// </summary>
        LastAttackers,

        /// <summary>
        /// The last player units that attacked the corresponding unit (5 sec).
        /// </summary>
        LastPlayerAttackers,

        /// <summary>
        /// The units that are visible to the player (0.5 sec).
        /// </summary>
        VisibleToPlayer,

        /// <summary>
        /// The last attacked unit (10 sec).
        /// </summary>
        LastAttackedUnit
    }
}
