namespace SoulcraftArena.Entities.Units
{
    /// <summary>
    /// Neutral is zero, so a unit whose team is never set is neutral by default.
    /// </summary>
    public enum UnitTeam
    {
        /// <summary>
        /// Monsters, objects in the world, neutral monsters. 
        /// Used also as team id when no team id is specified. 
        /// This means the units are Hostile to both parties on the battlefields. 
        /// Or useful to set the team as neutral and set the targeting system to only target 
        /// the correct team (for minions for example).
        /// </summary>
        Neutral,

        /// <summary>
        /// The first team.
        /// </summary>
        Team0,

        /// <summary>
        /// The second team.
        /// </summary>
        Team1,

        /// <summary>
        /// Enemy1 comes after both player teams, so adding a team before it renumbers it.
        /// </summary>
        Enemy1
    }
} // namespace SoulcraftArena.Entities.Units
