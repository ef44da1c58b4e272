namespace SoulcraftArena.Entities.Units
{
    // General states for units
    public enum UnitAIStates
    {
        /// <summary>
        /// None comes last, so the default value of zero is Idle, not None.
        /// </summary>
        Idle,
        Walk,
        Attack,
        Heal,
        None
    }
}
