/*
 * Keys for skill flags: interrupted by stun and interrupted by death.
 */
namespace SoulcraftArena.Skills
{
    public enum SkillBooleanType
    {
        InterruptedByStun,
        InterruptedByDead
    }
} // namespace SoulcraftArena.Skills
