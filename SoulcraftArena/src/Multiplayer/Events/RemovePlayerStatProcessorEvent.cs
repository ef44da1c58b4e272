/*
 * Tells clients to drop a player's stat processor. The sender registers the player and sends its
 * network id. Execute on a client removes that player's processor from the level's GameTracker and
 * from its PlayerStatProcessors map.
 */
#region Using Directives


using SoulcraftArena.Entities.Units.Player;
using SoulcraftArenaServerDatatypes;

#endregion

namespace SoulcraftArena.Multiplayer.Events
{
    /// <summary>
    /// Event is used to remove the stat processor of a player at the client
    /// </summary>
    public class RemovePlayerStatProcessorEvent : BaseNetworkWithIdEvent
    {
        /// <summary>
        /// With a null player no id is added to NetworkIdList.
        /// </summary>
        public RemovePlayerStatProcessorEvent()
            : this(null)
        {
        }

        public RemovePlayerStatProcessorEvent(BasePlayer setPlayer)
        {
            if (setPlayer != null)
            {
                MultiplayerSystem.Instance.ObjectManager.Register(setPlayer);
                NetworkIdList.Add(setPlayer.NetworkId);
            }
        }


        public override void Execute()
        {
            if (MultiplayerSystem.IsClient)
            {
                BasePlayer player = MultiplayerSystem.Instance.ObjectManager.Get<BasePlayer>(NetworkIdList[0]);

                // Nothing happens without a known player and a loaded level, or when the map holds
                // no processor for the player.
                if (player != null && Program.RootScene.Level != null)
                {
                    if (Program.RootScene.Level.PlayerStatProcessors.ContainsKey(player))
                    {
                        Program.RootScene.Level.GameTracker.RemoveProcessor(Program.RootScene.Level.PlayerStatProcessors[player]);
                        Program.RootScene.Level.PlayerStatProcessors.Remove(player);
                    }
                }
            }
        }
    }
}
