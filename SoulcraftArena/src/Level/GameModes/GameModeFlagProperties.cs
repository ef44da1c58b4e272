namespace SoulcraftArena.Level.GameModes
{
    /// <summary>
    /// These flags are named properties of a game mode; each member's number is its position.
    /// </summary>
    public enum GameModeFlagProperties
    {
        /// <summary>
        /// Determines whether players get respawned after death. (E.g. not in capture the flag mode).
        /// </summary>
        NoPlayerRespawn,

        /// <summary>
        /// If true the Death Camera Controller will not react to camera input by the user
        /// </summary>
        LockDeathCamera,

        /// <summary>
        /// Each resource is shared per team through its own flag, so each one can be set on its
        /// own.
        /// </summary>
        SharedTeamXP,
        SharedTeamSouls,
        SharedTeamKills,
        SharedTeamLevels,

        /// <summary>
        /// Determines whether points count as a team (shared) or per player.
        /// </summary>
        SharePointAsTeam,

        /// <summary>
        /// Determines whether the win conditions counters play any role. (E.g. not in arena combat).
        /// </summary>
        EnablePointSystem,

        /// <summary>
        /// Members added here renumber the message flags that follow them.
        /// </summary>
        AutoBalancePlayerCount,
        EnablePlayerKillMessages,

        EnableTowerKillMessages,
        EnableShrineAttackMessages,

        AllowJoinRunningGame,
    }
} // namespace SoulcraftArena.Level.GameModes
