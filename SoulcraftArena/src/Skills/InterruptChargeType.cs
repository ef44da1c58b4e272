/*
 * What an interruption does to a charge: nothing, reset or pause.
 */
namespace SoulcraftArena.Skills
{
    public enum InterruptChargeType
    {
        None,
        Reset,
        Pause
    }
} // namespace SoulcraftArena.Skills
