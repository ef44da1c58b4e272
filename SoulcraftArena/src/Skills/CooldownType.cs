/*
 * Which cooldown a value belongs to: skill, titan, active item or static.
 */
namespace SoulcraftArena.Skills
{
    public enum CooldownType
    {
        Skill,
        Titan,
        ActiveItem,
        Static
    }
} // namespace SoulcraftArena.Skills
