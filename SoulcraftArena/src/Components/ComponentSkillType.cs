/*
 * Lists component skill references; CurrentSkill is the only member.
 */
namespace SoulcraftArena.Components
{
    public enum ComponentSkillType
    {
        CurrentSkill
    }
}
