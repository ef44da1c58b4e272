/*
 * Stores the numbers and flags of one skill action at one level, in arrays indexed by the
 * SkillValueType and SkillBooleanType enums. The constructor fills in defaults, and SetValue and
 * GetValue read and write single slots. GetValue returns most values as stored but scales Cooldown
 * and DamageScaling by the caster's stats and, for players, by their upgrade counts. Both arrays
 * are sized from the number of enum names, so the enum values must run from 0 without gaps for
 * every cast to land inside the arrays.
 */
namespace SoulcraftArena.Skills
{
    public class SkillProperties
    {
        private SkillAction skillAction;

        public float[] Values { get; protected set; }
        public bool[] Booleans { get; set; }

        /// <summary>
        /// Class that contains properties for a single skill action.
        /// </summary>
        public SkillProperties(SkillAction setSkillAction)
        {
            Values = new float[System.Enum.GetNames(typeof(SkillValueType)).Length];
            Booleans = new bool[System.Enum.GetNames(typeof(SkillBooleanType)).Length];
            // Any value or flag not set here keeps the array default of 0 or false.
            this.SetValue(SkillValueType.ActivationDelay, 0);
            this.SetValue(SkillValueType.AnimationDuration, 1);
            this.SetValue(SkillValueType.AnimationSpeed, 1);
            this.SetValue(SkillValueType.Duration, 1);
            this.SetValue(SkillValueType.Cooldown, 0);
            this.SetValue(SkillValueType.EnergyCost, 0);
            this.SetValue(SkillValueType.GoldCost, 0);
            this.SetValue(SkillValueType.DamageFlat, 10);
            this.SetValue(SkillValueType.DamageScaling, 1.0f);
            this.SetValue(SkillValueType.CastingMoveSpeedFactor, 0.0f);
            this.SetValue(SkillValueType.CastingTurnSpeedFactor, 0.0f);
            this.SetValue(SkillValueType.DamageMultiplierToMinions, 1);
            this.SetValue(SkillValueType.DamageMultiplierToPlayers, 1);
            this.SetValue(SkillValueType.DamageMultiplierToTowers, 1);
            this.SetBoolean(SkillBooleanType.InterruptedByStun, true);
            this.SetBoolean(SkillBooleanType.InterruptedByDead, true);
            // The action is needed later by GetValue for Cooldown, which reads
            // skillAction.ParentSkill and so requires a non-null action.
            this.skillAction = setSkillAction;
        }

        /// <summary>
        /// Set skill value.
        /// </summary>
        public void SetValue(SkillValueType skillValueType, float value)
        {
            this.Values[(int)skillValueType] = value;
        }

        /// <summary>
        /// Get skill value.
        /// </summary>
        public float GetValue(SkillValueType skillValueType, Entities.Units.BaseUnit caster)
        {
            // The listed cases and default all return the stored number unchanged; only Cooldown
            // and DamageScaling are computed from the caster.
            switch (skillValueType)
            {
                case SkillValueType.ActivationDelay:
                case SkillValueType.AnimationDuration:
                case SkillValueType.AnimationSpeed:
                case SkillValueType.Duration:
                case SkillValueType.EnergyCost:
                case SkillValueType.GoldCost:
                case SkillValueType.ConsumableGoldCost:
                case SkillValueType.DamageFlat:
                    {
                        return this.Values[(int)skillValueType];
                    }
                case SkillValueType.Cooldown:
                    {
                        // With no parent skill, no caster, or a cooldown type not handled here,
                        // the stored cooldown is returned. Otherwise it is multiplied by the
                        // matching reduction stat. Titan cooldowns also lose 1.25% per
                        // TitanCooldownUpgraded: base 10, stat 1 and 8 upgrades give 10 * 1 * (1 -
                        // 0.1) = 9.
                        if (skillAction.ParentSkill != null)
                        {
                            switch (skillAction.ParentSkill.CooldownType)
                            {
                                case CooldownType.Skill: return this.Values[(int)skillValueType] * (caster != null ? caster.StatProperties.GetStat(Entities.Units.StatType.CooldownReduction) : 1.0f);
                                case CooldownType.Titan: return this.Values[(int)skillValueType] * (caster != null ? caster.StatProperties.GetStat(Entities.Units.StatType.TitanCooldownReduction) * (caster is Entities.Units.Player.BasePlayer && (caster as Entities.Units.Player.BasePlayer).CharacterData != null ? 1.0f - 0.0125f * (caster as Entities.Units.Player.BasePlayer).CharacterData.TitanCooldownUpgraded : 1.0f) : 1.0f);
                                case CooldownType.ActiveItem: return this.Values[(int)skillValueType] * (caster != null ? caster.StatProperties.GetStat(Entities.Units.StatType.ActiveItemCooldownReduction) : 1.0f);
                            }
                        }
                        return this.Values[(int)skillValueType];
                    }
                case SkillValueType.DamageScaling:
                    {
                        // Without a caster the factor is 1. Otherwise it is the caster's Damage
                        // stat, raised by 0.5% per DamageUpgraded for players with at least one
                        // upgrade: stored 0.5, Damage 2 and 20 upgrades give 0.5 * 2 * 1.1 = 1.1.
                        float scaling = 1.0f;

                        if (caster != null)
                        {
                            scaling = caster.StatProperties.GetStat(Entities.Units.StatType.Damage);

                            if (caster is Entities.Units.Player.BasePlayer && (caster as Entities.Units.Player.BasePlayer).CharacterData != null && (caster as Entities.Units.Player.BasePlayer).CharacterData.DamageUpgraded > 0)
                            {
                                scaling *= 1.0f + (caster as Entities.Units.Player.BasePlayer).CharacterData.DamageUpgraded * 0.005f;
                            }
                        }
                        return this.Values[(int)skillValueType] * scaling;
                    }
                default:
                    return this.Values[(int)skillValueType];
            }
        }

        /// <summary>
        /// Set skill boolean.
        /// </summary>
        public void SetBoolean(SkillBooleanType skillBooleanType, bool boolean)
        {
            this.Booleans[(int)skillBooleanType] = boolean;
        }

        /// <summary>
        /// Get skill boolean.
        /// </summary>
        public bool GetBoolean(SkillBooleanType skillBooleanType, Entities.Units.BaseUnit caster)
        {
            // The caster is not used; flags are returned as stored.
            return this.Booleans[(int)skillBooleanType];
        }
    }
}
