/*
 * Reasons a skill activation is prevented. None is zero, so it is the default.
 */
namespace SoulcraftArena.Skills
{
    public enum SkillActivationPreventReason
    {
        None,
        NotEnabled,
        NoCaster,
        OnCooldown,
        NotEnoughEnergy,
        NotEnoughGold,
    }
}
