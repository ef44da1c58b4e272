/*
 * Messages exchanged with a game instance. Each member's name starts with Server or Instance.
 * Connecting comes first, and deactivate and reactivate come last.
 */
namespace SoulcraftArena.Multiplayer
{
    public enum GameInstanceMessages
    {
        InstanceConnect,
        ServerSetGameMode,
        ServerAddPlayer,
        InstancePlayerAdded,
        InstanceFailedToAddPlayer,
        ServerRemovePlayer,
        InstanceRemovePlayer,
        InstanceGameStarted,
        InstanceShutdown,
        InstanceMatchFinished,
        InstanceDeactivate,
        InstanceReactivate
    }
}
