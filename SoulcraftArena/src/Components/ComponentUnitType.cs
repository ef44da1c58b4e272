/*
 * Names the units a component can refer to: caster, target, projectile-hit unit, apply target.
 */
namespace SoulcraftArena.Components
{
    public enum ComponentUnitType
    {
        Caster,
        Target,
        HitByProjectile,
        ApplyTarget
    }
}
