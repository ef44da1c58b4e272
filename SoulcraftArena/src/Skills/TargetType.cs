/*
 * Targeting kinds: mixed, single, multi, self and ally. Mixed is the default.
 */
namespace SoulcraftArena.Skills
{
    public enum TargetType
    {
        Mixed,
        Single,
        Multi,
        Self,
        Ally
    }
} // namespace SoulcraftArena.Skills
