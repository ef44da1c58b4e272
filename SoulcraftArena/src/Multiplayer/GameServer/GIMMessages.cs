/*
 * Byte-backed codes. The first two members share names and values 0 and 1 with
 * SoulcraftArena.Network.Messages.
 */
namespace SoulcraftArena.Multiplayer.GameServer
{
    public enum GIMMessages : byte
    {
        ClientConnect,
        ServerAuthenticationStatus,
        ClientGameInstanceStatus,
        ClientGameInstanceReady,
        ClientPlayerDisconnected,
        ClientGameInstancePlayerStatus,
    }
}
