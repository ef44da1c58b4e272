/*
 * Input trigger kinds for skills, from taps and holds through to passive ones.
 */
namespace SoulcraftArena.Skills
{
    public enum InputType
    {
        DoubleTap,
        Hold,
        Released,
        Pressed,
        IsPressed,
        Prepare,
        Passive,
        SelectedPassive
    }
} // namespace SoulcraftArena.Skills
