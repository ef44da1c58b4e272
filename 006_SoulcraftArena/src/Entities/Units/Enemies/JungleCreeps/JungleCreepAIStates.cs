namespace SoulcraftArena.Entities.Units.Enemies.JungleCreeps
{
    /// <summary>
    /// None is last, so the zero default is Idle, not None.
    /// </summary>
    public enum JungleCreepAIStates
    {
        Idle,
        Awake,
        Attack,
        Return,
        None
    }
}
