/*
 * Shares a player's join state over the network. Any receiver applies the new state and makes the
 * player visible once it is Playing. The server also sends an updated event to the other clients.
 * When the new state is Playing and the level reports every player ready, it sends a
 * StartGameEvent back only to the client that sent this event.
 */
using System.IO;
using SoulcraftArena.Entities.Units.Player;
using SoulcraftArena.Level;
using SoulcraftArenaServerDatatypes;

namespace SoulcraftArena.Multiplayer.Events
{
    public class UpdatePlayerNetworkStateEvent : BaseNetworkWithIdEvent
    {
        private PlayerJoinState updatedNetworkState;

        public UpdatePlayerNetworkStateEvent()
            : this(null)
        {
        }

        public UpdatePlayerNetworkStateEvent(BasePlayer setPlayer)
        {
            IsLoadingEvent = true;
            if (setPlayer != null)
            {
                // The state is captured when the event is built; later changes to the player are
                // not included.
                updatedNetworkState = setPlayer.JoinState;
                MultiplayerSystem.Instance.ObjectManager.Register(setPlayer);
                NetworkIdList.Add(setPlayer.NetworkId);
            }
        }

        public override void Execute()
        {
            // The player is resolved by the id stored at index 0; an unknown id leaves everything
            // unchanged.
            BasePlayer player = MultiplayerSystem.Instance.ObjectManager.Get<BasePlayer>(NetworkIdList[0]);
            if (player != null)
            {
                player.JoinState = updatedNetworkState;
                if (updatedNetworkState == PlayerJoinState.Playing)
                    player.IsVisible = true;

                // send the new update to all the others
                if (MultiplayerSystem.IsServer)
                {
                    // The new event reads JoinState from the player, which was set from the
                    // received value just above.
                    UpdatePlayerNetworkStateEvent updatedEvent = new UpdatePlayerNetworkStateEvent(player);
                    MultiplayerSystem.Instance.EventManager.AddSendEvent(updatedEvent);

                    if (updatedNetworkState == PlayerJoinState.Playing &&
                        Program.RootScene.Level != null && Program.RootScene.Level.AllPlayerReady)
                    {
                        // server only: if a player is now playing and all players are ready => game start
                        MultiplayerSystem.Instance.EventManager.AddSendEvent(new StartGameEvent(), Client);
                    }
                }
            }
        }

        public override void WriteToStream(BinaryWriter writer, ReadWriteMode mode)
        {
            base.WriteToStream(writer, mode);
            writer.Write((int) updatedNetworkState);
        }

        public override void ReadFromStream(BinaryReader reader, ReadWriteMode mode)
        {
            base.ReadFromStream(reader, mode);
            updatedNetworkState = (PlayerJoinState) reader.ReadInt32();
        }
    }
}
