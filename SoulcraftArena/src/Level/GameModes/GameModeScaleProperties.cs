namespace SoulcraftArena.Level.GameModes
{
    /// <summary>
    /// The regions only group the entries; every member's number is its position across the whole
    /// enum, so inserting an entry in any region renumbers everything after it.
    /// </summary>
    public enum GameModeScaleProperties
    {
        #region Players

        PlayerStartLevel,

        PlayerMaxLevel,

        #endregion Players

        #region XP and XP Rates

        /// <summary>
        /// Determines how much XP will be granted to every player in the team every tick all the time.
        /// </summary>
        XPGlobalPerTick,
        /// <summary>
        /// Used together with XPGlobalPerTick: one gives the amount and this one gives the interval
        /// between ticks.
        /// </summary>
        XPGlobalTickTime,

        /// <summary>
        /// Scales the XP rewards; the name alone gives no range, so the value is set per game mode.
        /// </summary>
        XPRewardScaler,

        #endregion XP and XP Rates

        #region Souls and Soul Rates

        /// <summary>
        /// Each PerTick entry is paired with a TickTime entry, which gives the interval between its
        /// grants.
        /// </summary>
        SoulGlobalPerTick,
        SoulGlobalTickTime,

        GoldGlobalPerTick,
        GoldGlobalTickTime,

        SoulRewardScaler,

        #endregion Souls and Soul Rates

        #region Death, Death Time and Respawn

        // Time to add to the base death time with basetime + (levels * x)  
        DeathTimeFlat,

        // Time a player stays dead per level
        DeathTimePerLevel,

        // Gold you need to pay if you want to revive
        GoldForRespawn,

        // Level dependend factor for gold rate
        GoldForRespawnPerLevel,

        #endregion Death, Death Time and Respawn

        #region Minions

        /// <summary>
        /// Caps how many minions each team can have, not the total across both teams.
        /// </summary>
        MinionsMaxPerTeam,

        MinionsSpawnDelay,

        MinionDamageScaler,

        MinionHpScaler,

        #endregion Minions

        #region Jungle

        JungleSpawnDelay,

        JungleDamageScaler,

        JungleHPScaler,

        #endregion Jungle

        #region Boss

        BossSpawnDelay,

        BossDamageScaler,

        BossHPScaler,

        #endregion Boss

        #region Points

        PointsGlobalPerTick,
        PointsGlobalTickTime,

        /// <summary>
        /// Determines how many points are granted for a player kill.
        /// </summary>
        PointsPerPlayerKill,

        /// <summary>
        /// Determines how many points are granted for a minion kill.
        /// </summary>
        PointsPerMinionKill,

        /// <summary>
        /// Determines how many points are granted for a tower kill.
        /// </summary>
        PointsPerTowerKill,

        /// <summary>
        /// Determines how many points are granted for a shrine kill.
        /// </summary>
        PointsPerShrineKill,

        /// <summary>
        /// Determines how many points are granted for a base kill.
        /// </summary>
        PointsPerBaseKill,

        // Determines how many points are granted for a death.
        PointsPerDeath,

        // Determines how many points are granted for an assist.
        PointsPerAssistKill,

        #endregion Points

        #region Teams

        /// <summary>
        /// Team count, player cap and towers per team are separate entries, so each one is set on
        /// its own.
        /// </summary>
        TeamCount,

        /// <summary>
        /// Determines how many players are allowed in a single game.
        /// </summary>
        MaxPlayerCount,

        TowersPerTeam,

        #endregion Teams

        StartingSouls,

        StartingGold,

        DistributionRadius,

        /// <summary>
        /// The turret times come in three tiers, outer, middle and nexus, each with its own entry.
        /// </summary>
        AttackStateOuterTurretTime,
        AttackStateMiddleTurretTime,
        AttackStateNexusTurretTime,

        MaximumGameTime,

        BaseLaneCreepXp,
        BaseJungleCreepXp,
        BasePlayerXp,

        BaseLaneCreepSoul,
        BaseJungleCreepSoul,
        BasePlayerSoul,

        /// <summary>
        /// The four PerInhibitor entries each raise one stat of the primary lane per inhibitor.
        /// </summary>
        PrimaryLaneDamagePerInhibitor,
        PrimaryLaneHealthPerInhibitor,
        PrimaryLaneMovementSpeedPerInhibitor,
        PrimaryLaneMeshScalePerInhibitor,

        #region Towers and Nexus

        // Turret stats
        TowerHealthMultiplier,
        TowerDamageMultiplier,
        TowerEnergyMultiplier,

        NexusHealthMultiplier,
        NexusDamageMultiplier,
        NexusEnergyMultiplier,

        #endregion Towers and Nexus

        #region Player Regeneration

        PlayerDefaultRegenerationScale,
        PlayerOutOfCombatRegenerationScale,

        #endregion Player Regeneration

        #region Creep Scaling

        /// <summary>
        /// Each creep type has a start level and a maximum level, so scaling is held within that
        /// range.
        /// </summary>
        JungleCreepStartLevel,
        JungleCreepMaximumLevel,

        LaneCreepStartLevel,
        LaneCreepMaximumLevel,

        #endregion Creep Scaling

        TitanCooldownMultiplier,

        #region Player Respawn

        /// <summary>
        /// Respawn has one multiplier for overtime and one for sudden death.
        /// </summary>
        PlayerRespawnOvertimeMultiplier,
        PlayerRespawnSuddenDeathMultiplier,

        #endregion Player Respawn

        #region Gold generation

        /// <summary>
        /// Last member; new scale properties go after it to keep the existing numbers unchanged.
        /// </summary>
        XPBoostGold
        #endregion
    }
} // namespace SoulcraftArena.Level.GameModes
