/*
 * Keys for aiming values: range, size and angle.
 */
namespace SoulcraftArena.Skills
{
    public enum InputValueType
    {
        AimRange,
        AimSize,
        AimAngle
    }
} // namespace SoulcraftArena.Skills
