/*
 * Skill stats named for display: damage, cooldown, energy cost, duration and prepare time.
 */
namespace SoulcraftArena.Skills
{
    public enum ShownSkillStatType
    {
        Damage,

        Cooldown,

        EnergyCost,

        Duration,

        PrepareTime,
    }

} // namespace SoulcraftArena.Skills
