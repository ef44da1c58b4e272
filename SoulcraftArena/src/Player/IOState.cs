/*
 * Input/output status: idle, loading, saving or failed. Idle is the default.
 */
namespace SoulcraftArena.Player
{
    public enum IOState
    {
        Idle,
        Loading,
        Saving,
        Failed
    }
}
