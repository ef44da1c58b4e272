/*
 * Removes an entity from the client's level. The sending side registers the entity and sends only
 * its network id. The client resolves that id through the object manager.
 */
using SoulcraftArena.Entities;

namespace SoulcraftArena.Multiplayer.Events
{
    public class RemoveFromLevelEvent : BaseNetworkWithIdEvent
    {
        private BaseEntity entityToRemove;

        public RemoveFromLevelEvent()
            : this(null)
        {
        }

        public RemoveFromLevelEvent(BaseEntity entityToRemove)
        {
            this.entityToRemove = entityToRemove;
            if (entityToRemove != null)
            {
                MultiplayerSystem.Instance.ObjectManager.Register(entityToRemove);
                NetworkIdList.Add(entityToRemove.NetworkId);
            }
        }

        public override void Execute()
        {
            if (MultiplayerSystem.IsClient)
            {
                // An id the client does not know returns null, and nothing is removed.
                entityToRemove = MultiplayerSystem.Instance.ObjectManager.Get<BaseEntity>(NetworkIdList[0]);
                if (entityToRemove != null)
                    Program.RootScene.Level.Remove(entityToRemove);
            }
        }
    }
}
