/*
 * Buff and status kinds a unit can carry. The five immunities come first, so SlowImmune is 0 and
 * Stealth is 5.
 */
namespace SoulcraftArena.Entities.Units
{
    public enum BuffType
    {
        SlowImmune,
        StunImmune,
        DamageImmune,
        ForceImmune,
        GrowdControlImmune,
        Stealth,
        Stun,
        Slow,
        Root,
        Mark,
        IgnoreCollision,
        IgnoreUnitCollision,
        Revealed,
        Untargetable,
        Silence
    }
}
