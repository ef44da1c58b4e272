/*
 * Names the two analog stick roles: primary and secondary movement.
 */
namespace SoulcraftArena.Engine
{
    public enum GameStickAction
    {
        MovementPrimary,
        MovementSecondary
    }
}
