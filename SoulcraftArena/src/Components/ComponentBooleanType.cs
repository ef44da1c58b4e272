/*
 * Lists component boolean flags; IsActiveByServer is the only member.
 */
namespace SoulcraftArena.Components
{
    public enum ComponentBooleanType
    {
        IsActiveByServer
    }
}
