namespace SoulcraftArena.Skills
{
    /// <summary>
    /// A skill's level, also the index of its SkillProperties: Zero to Three count the level,
    /// First to Fourth name the same four entries.
    /// </summary>
    public enum SkillLevel
    {
        Zero,
        One,
        Two,
        Three,
        First = Zero,
        Second = One,
        Third = Two,
        Fourth = Three
    }
}
