/*
 * Skill slots: four numbered slots, then Titan, Common, OnDeath and All.
 */
namespace SoulcraftArena.Skills
{
    public enum SkillSlotType
    {
        First,
        Second,
        Third,
        Fourth,
        Titan,
        Common,
        OnDeath,
        All
    }
}
