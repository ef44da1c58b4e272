/*
 * Top-level multiplayer message kinds: client connect, server object update and event.
 */
namespace SoulcraftArena.Multiplayer
{
    public enum MultiplayerMessage
    {
        ClientConnect,
        ServerUpdateObjects,
        Event
    }
} // namespace SoulcraftArena.Multiplayer
