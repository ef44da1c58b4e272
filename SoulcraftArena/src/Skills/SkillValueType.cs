/*
 * Keys for numeric skill values: timings, costs, damage, and movement while casting.
 */
namespace SoulcraftArena.Skills
{
    public enum SkillValueType
    {
        ActivationDelay,
        AnimationDuration,
        AnimationSpeed,
        Duration,
        Cooldown,
        EnergyCost,
        GoldCost,
        ConsumableGoldCost,
        DamageFlat,
        DamageScaling,
        /// <summary>
        /// Move speed and turn speed each get a Factor, Delay and Duration triple.
        /// </summary>
        CastingMoveSpeedFactor,
        CastingMoveSpeedDelay,
        CastingMoveSpeedDuration,
        CastingTurnSpeedFactor,
        CastingTurnSpeedDelay,
        CastingTurnSpeedDuration,
        SkillActionCooldown,
        ComboLifetime,
        SkillLifetime,
        PrepareTime,
        ChargeMoveSpeedFactor,
        /// <summary>
        /// Three damage multipliers, one each for towers, players and minions.
        /// </summary>
        DamageMultiplierToTowers,
        DamageMultiplierToPlayers,
        DamageMultiplierToMinions,
        PrepareAimTargetSpeed,
        AimTargetSpeed
    }
} // namespace SoulcraftArena.Skills
