/*
 * Deals physical damage from the caster to one unit. The base amount is the component's Damage
 * value, scaled by its Damage multiplier. If a current skill is set, the amount is then scaled by
 * that skill's multiplier for towers, players or everything else. A player caster's damage upgrade
 * adds 0.5% per level on top.
 */
using Delta.Utilities.Datatypes;
namespace SoulcraftArena.Components
{
    using SoulcraftArena.Engine;
    using SoulcraftArena.Entities.Units;
    using SoulcraftArena.Entities.Units.Player;
    using SoulcraftArena.Forces;
    using SoulcraftArena.Multiplayer;
    using Skills;

    public class DamageApply : BaseTargetApply
    {
        public DamageApply()
        {
        }

        public override void Apply(BaseUnit unit)
        {
            float damage = this.Component.ComponentProperties.GetMultiplier(this.Component.ComponentProperties.GetValue(ComponentValueType.Damage), ComponentMultiplierType.Damage);
            BasePlayer basePlayer = unit as BasePlayer;
            ActiveSkill skill = this.Component.ComponentProperties.GetSkill(ComponentSkillType.CurrentSkill);
            if (skill != null)
            {

                // Towers are checked first, so a tower that is also a BasePlayer gets the tower
                // multiplier.
                if (unit.IsTower)
                {
                    damage *= skill.MainSkillActionContainer.GetValue(SkillValueType.DamageMultiplierToTowers);
                }
                else if (basePlayer != null)
                {
                    damage *= skill.MainSkillActionContainer.GetValue(SkillValueType.DamageMultiplierToPlayers);
                }
                else
                {
                    damage *= skill.MainSkillActionContainer.GetValue(SkillValueType.DamageMultiplierToMinions);
                }
            }
            // If the caster is not a BasePlayer, the upgrade step is skipped and the damage is
            // used as computed.
            BaseUnit caster = this.Component.ComponentProperties.GetUnit(ComponentUnitType.Caster);

            BasePlayer basePlayerCaster = caster as BasePlayer;
            if (basePlayerCaster != null)
            {
                if (basePlayerCaster.CharacterData != null)
                {
                    if (basePlayerCaster.CharacterData.DamageUpgraded > 0)
                    {
                        // For example, DamageUpgraded 10 gives a factor of 1 + 10 × 0.005 = 1.05,
                        // so 100 damage becomes 105.
                        damage *= 1.0f + basePlayerCaster.CharacterData.DamageUpgraded * 0.005f;
                    }
                }
            }
            unit.TakeDamage(caster, new Damage(damage, new ArmorModifiers(), DamageType.Physical), true);

        }
    }
}
