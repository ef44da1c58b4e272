/*
 * Accumulates a unit's stats, stat multipliers, buff flags and named string parameters, with each
 * array indexed by enum value. ResetAccumulators zeroes stats, multipliers and buffs so they can
 * be rebuilt with AddStat, AddStatMultiplier and AddBuffFlag. GetStat converts percent-style and
 * reduction-style stats and applies the strongest positive and negative multipliers. Parameter
 * strings are kept separately and are cleared only by ClearParameters.
 */
using System;
using System.Collections.Generic;
using Delta.Utilities.Helpers;
using SoulcraftArena.Components;
using SoulcraftArena.Helpers;

namespace SoulcraftArena.Entities.Units
{
    /// <summary>
    /// Stores the stats of a unit
    /// </summary>
    [Android.Runtime.Preserve(AllMembers = true)]
    public class StatProperties
    {
        /// <summary>
        /// Not touched by ResetAccumulators; entries stay until overwritten or until
        /// ClearParameters runs.
        /// </summary>
        private Dictionary<String, String> ParameterStrings;

        private float[] Stats { get; set; }
        /// <summary>
        /// Keeps only the largest positive multiplier per stat, so bonuses do not stack.
        /// </summary>
        private float[] StatMultipliers { get; set; }
        /// <summary>
        /// Keeps only the most negative multiplier per stat, so penalties do not stack either.
        /// </summary>
        private float[] StatMultipliersNegative { get; set; }
        private bool[] Buffs { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>
        public StatProperties()
        {
            // Arrays are sized by the number of enum names and indexed by casting the enum, which
            // works only while the values run 0 to count-1.
            Stats = new float[Enum.GetNames(typeof(StatType)).Length];
            StatMultipliers = new float[Enum.GetNames(typeof(StatType)).Length];
            StatMultipliersNegative = new float[Enum.GetNames(typeof(StatType)).Length];
            Buffs = new bool[Enum.GetNames(typeof(BuffType)).Length];

            ParameterStrings = new Dictionary<string, string>();
        }

        /// <summary>
        /// Resets the accumulators
        /// </summary>
        public void ResetAccumulators()
        {
            // All three stat arrays share the StatType length, so one loop clears them together.
            int count = Stats.Length;
            for (int i = 0; i < count; ++i)
            {
                Stats[i] = 0;
                StatMultipliers[i] = 0;
                StatMultipliersNegative[i] = 0;
            }

            count = Buffs.Length;
            for (int i = 0; i < count; ++i)
            {
                Buffs[i] = false;
            }
        }

        /// <summary>
        /// Adds a stat multiplier
        /// </summary>
        /// <param name="statType">Stat type</param>
        /// <param name="multiplier">Multiplier</param>
        public void AddStatMultiplier(StatType statType, float multiplier)
        {
            // For example, adding -0.2 then -0.5 keeps -0.5. Zero goes to the positive branch,
            // where Max leaves the stored value unchanged.
            if (multiplier < 0)
            {
                StatMultipliersNegative[(int)statType] = MathHelper.Min(multiplier, StatMultipliersNegative[(int)statType]);
                return;
            }
            // For example, adding 0.1 then 0.3 keeps 0.3; a later 0.2 is ignored.
            StatMultipliers[(int)statType] = MathHelper.Max(multiplier, StatMultipliers[(int)statType]);
        }

        /// <summary>
        /// Adds a stat
        /// </summary>
        /// <param name="statType">Stat Type</param>
        /// <param name="value">Value</param>
        public void AddStat(StatType statType, float value)
        {
            switch (statType)
            {
                case StatType.CooldownReduction:
                    // Cooldown reduction is capped at 40 while adding; for example, 30 + 15 stores
                    // 40. SetStat bypasses this cap.
                    Stats[(int)statType] = MathHelper.Min(40, Stats[(int)statType] + value);
                    break;
                case StatType.Tenacity:
                    // Tenacity does not sum; the highest single contribution wins.
                    Stats[(int)statType] = MathHelper.Max(value, Stats[(int)statType]);
                    break;
                default:
                    Stats[(int)statType] += value;
                    break;
            }
        }

        /// <summary>
        /// Overwrites the raw value directly, with no cap or max rule.
        /// </summary>
        public void SetStat(StatType statType, float value)
        {
            Stats[(int)statType] = value;
        }

        /// <summary>
        /// Gets an unformatted state
        /// </summary>
        /// <param name="statType">Stat type</param>
        /// <returns>Value for stat type</returns>
        public float GetStatUnformatted(StatType statType)
        {
            return Stats[(int)statType];
        }

        /// <summary>
        /// Gets a stat
        /// </summary>
        /// <param name="statType">Stat type</param>
        /// <returns>Value</returns>
        public float GetStat(StatType statType)
        {
            float value = 0;

            switch (statType)
            {
                case StatType.DamageLifeSteal:
                case StatType.DamagePenetrationPercentual:
                case StatType.MinionExtraDamage:
                case StatType.ExtraExperience:
                case StatType.DamageReflectionPercentual:
                case StatType.DamageToEnergyPercentual:
                case StatType.BonusSoul:
                case StatType.ProjectileSpeedIncrease:
                case StatType.Intimidation:

                    // These stats are stored as raw numbers and returned as the value of
                    // GetPercentualMultiplier.
                    value = ValueClassHelper.GetPercentualMultiplier(Stats[(int)statType]);
                    break;
                case StatType.CooldownReduction:
                case StatType.TitanCooldownReduction:
                case StatType.ActiveItemCooldownReduction:
                case StatType.Tenacity:
                case StatType.ForceDecrease:
                case StatType.DeathTimeReduction:
                case StatType.DamageReduction:

                    // Reduction-style stats return 1 minus that multiplier.
                    value = 1 - ValueClassHelper.GetPercentualMultiplier(Stats[(int)statType]);
                    break;

                default:
                    value = Stats[(int)statType];
                    break;
            }

            // The result is value × (1 + best bonus + worst penalty); for example, a value of 100
            // with +0.3 and -0.5 gives 100 × 0.8 = 80.
            return value + value * StatMultipliers[(int)statType] + value * StatMultipliersNegative[(int)statType];
        }

        /// <summary>
        /// Adds a buff flag
        /// </summary>
        /// <param name="buffType">Buff type</param>
        public void AddBuffFlag(BuffType buffType)
        {
            Buffs[(int)buffType] = true;
        }

        /// <summary>
        /// Checks if one has a buff
        /// </summary>
        /// <param name="buffType">Buff Type</param>
        /// <returns>If one has the buff</returns>
        public bool HasBuff(BuffType buffType)
        {
            return Buffs[(int)buffType];
        }

        /// <summary>
        /// Sets a parameter
        /// </summary>
        /// <param name="parameter">Parameter to set</param>
        public void SetParameter(BaseParameter parameter)
        {
            // Only ParameterString instances are stored; any other parameter type is ignored.
            if (parameter as ParameterString != null)
            {
                ParameterString type = parameter as ParameterString;
                SetParameterString(type.Name, type.Value);
            }
        }

        public void ClearParameters()
        {
            ParameterStrings.Clear();
        }

        /// <summary>
        /// Sets a parameter string
        /// </summary>
        /// <param name="valueKey">Value key</param>
        /// <param name="value">Value</param>
        public void SetParameterString(string valueKey, string value)
        {
            // Inserts a new key or overwrites an existing one, so repeated keys keep the last
            // value.
            if (ParameterStrings.ContainsKey(valueKey))
            {
                ParameterStrings[valueKey] = value;
            }
            else
            {
                ParameterStrings.Add(valueKey, value);
            }
        }

        /// <summary>
        /// Gets a parameter string
        /// </summary>
        /// <param name="valueKey">Value key</param>
        /// <param name="defaultValue">Default value key</param>
        /// <returns>Parameter string</returns>
        public string GetParameterString(string valueKey, string defaultValue)
        {
            // A missing key returns the caller's default.
            if (ParameterStrings.ContainsKey(valueKey))
                return ParameterStrings[valueKey];
            return defaultValue;
        }
    }
}
