/*
 * On the server, answers an authenticated client by sending it the level's entities. It then
 * queues a ContinuePreloadLevelEvent that carries the id returned by that send.
 */
namespace SoulcraftArena.Multiplayer.Events
{
    public class GetLevelEntities : BaseNetworkEvent
    {
        public override void Execute()
        {
            //Server only
            if (!MultiplayerSystem.IsServer)
                return;

            //No remote player => Ignore
            if (Client.RemoteAuthenticationData == null)
                return;

            int eventToRequestLevelEntities = MultiplayerSystem.Instance.ObjectManager.SendCreateLevelEntites(Client);
            // Queuing after the entity send lets the client learn which event to wait for.
            MultiplayerSystem.Instance.EventManager.AddSendEvent(new ContinuePreloadLevelEvent(eventToRequestLevelEntities), Client);
        }
    }
}
