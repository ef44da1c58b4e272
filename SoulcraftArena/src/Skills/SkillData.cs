/*
 * Pairs a skill name with its slot type, as SkillManager reads them from content.
 */
namespace SoulcraftArena.Skills
{
    public class SkillData
    {
        public string SkillName;
        public SkillSlotType SkillSlotType;

        public SkillData(string skillName, SkillSlotType skillSlotType)
        {
            SkillName = skillName;
            SkillSlotType = skillSlotType;
        }
    }
}
