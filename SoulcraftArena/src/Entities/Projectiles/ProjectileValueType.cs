/*
 * Keys for the numeric values a projectile carries, such as speed or fly height.
 */
namespace SoulcraftArena.Entities.Projectiles
{
    public enum ProjectileValueType
    {
        Duration,
        HitDuration,
        HitRadius,
        Speed,
        Distance,
        FlyHeight,
        ZSpeed,
        MinFlyHeight
    }
}
