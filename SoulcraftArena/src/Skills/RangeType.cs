namespace SoulcraftArena.Skills
{
    #region Skill Enums

    /// <summary>
    /// Specifies the available types of skill range.
    /// </summary>
    public enum RangeType
    {
        Mixed,
        Melee,
        Ranged,
        None
    }

    #endregion Skill Enums
} // namespace SoulcraftArena.Skills
