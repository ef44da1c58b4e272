/*
 * Three modes: handled by client, handled by server, or considered every time.
 */
namespace SoulcraftArena.Components
{
    public enum ServerSynchronizationMode
    {
        HandleByClient,
        HandleByServer,
        ConsiderEverytime
    }
}
