/*
 * Lists teleport destinations; Base is the only member.
 */
namespace SoulcraftArena.Components
{
    public enum TeleportTarget
    {
        Base
    }
}
