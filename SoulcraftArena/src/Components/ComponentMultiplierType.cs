/*
 * Lists the component quantities a multiplier type can name: offsets, cone and rectangle sizes,
 * unit count, damage, timing, force, speed and projectile settings.
 */
namespace SoulcraftArena.Components
{
    public enum ComponentMultiplierType
    {
        Offset,
        ConeAngle,
        ConeRadius,
        UnitCount,
        Damage,
        Delay,
        ForceStrength,
        ForceFalloff,
        Duration,
        Value,
        Modifier,
        Interval,
        Speed,
        Distance,
        ProjectileHitDuration,
        ProjectileHitRadius,
        ProjectileFlyHeight,
        RectangleWidth,
        TopWidth,
        BaseWidth,
        Height
    }
}
