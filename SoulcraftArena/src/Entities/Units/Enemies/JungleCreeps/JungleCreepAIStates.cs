namespace SoulcraftArena.Entities.Units.Enemies.JungleCreeps
{
    /// <summary>
    /// None is last, so the zero default is Idling, not None.
    /// </summary>
    public enum JungleCreepState
    {
        Idling,
        Awake,
        Attacking,
        Returning,
        None
    }
}
