/*
 * Kinds of on-screen hint: skill, potion, health, mana, menu and input stick hints.
 */
namespace SoulcraftArena.Level
{
    public enum HintType
    {
        ArmorSkillHint,
        MovementSkillHint,
        WeaponAndMagicSkillHint,
        PotionHint,
        HealthHint,
        ManaHint,
        MenuHint,
        MovementStickHint,
        AttackStickHint
    }
}
