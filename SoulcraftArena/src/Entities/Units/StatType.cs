/*
 * Holds two enums. StatGroup sorts stats into four broad groups, and StatType names every unit
 * stat. Nothing in this file ties a StatType to a StatGroup.
 */
namespace SoulcraftArena.Entities.Units
{
    public enum StatGroup
    {
        Damage,
        Regeneration,
        Tank,
        Utility
    }

    /// <summary>
    /// Members are numbered from 0 in declaration order, so Health is 0 and Damage is 5. Inserting
    /// a member shifts every value after it.
    /// </summary>
    public enum StatType
    {
        // === Health & Energy =============
        Health,
        HealthRegen,
        OutOfCombatHealthRegen,
        Energy,
        EnergyRegen,

        // === Damage ======================
        Damage,

        DamageLifeSteal,

        DamagePenetration,

        /// <summary>
        /// Percentual variants sit right after their flat counterparts, as they also do for
        /// DamageReflection and DamageToEnergy.
        /// </summary>
        DamagePenetrationPercentual,

        DamageBlock,

        DamageResistance,

        // === Special Stats ===============
        CooldownReduction,

        TitanCooldownReduction,

        ActiveItemCooldownReduction,

        MovementSpeed,

        Tenacity,

        ForceDecrease,

        DeathTimeReduction,

        MinionDamageBlock,

        MinionDamageResistance,

        MinionExtraDamage,

        ExtraExperience,

        PickupRange,

        DamageReflection,

        DamageReflectionPercentual,

        DamageToEnergy,

        DamageToEnergyPercentual,

        DamageReduction,

        DropSouls,

        GrantXP,

        MeshScale,

        BonusSoul,

        TurnSpeed,

        ProjectileSpeedIncrease,

        PhysicsRadius,

        Intimidation,

        ViewRadius,

        SlowAmount,

        OutOfCombatEnergyRegen,

        Damage_Inner,
    }
}
