/*
 * Names the parameters a buff condition can carry, from buff type and timing to whether the caster
 * is the target.
 */
namespace SoulcraftArena.AttributeModifiers
{
    public enum BuffConditionParameterName
    {
        BuffType,
        Type,
        EffectName,
        VisibilityType,
        Duration,
        Interval,
        Key,
        Modifier,
        SkillSlotType,
        CasterIsTarget
    }
}
