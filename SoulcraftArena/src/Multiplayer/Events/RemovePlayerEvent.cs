namespace SoulcraftArena.Multiplayer.Events
{
    using SoulcraftArena.Entities.Units;
    using SoulcraftArena.Entities.Units.Player;
    using SoulcraftArena;
    using SoulcraftArenaServerDatatypes;

    /// <summary>
    /// Event, which causes the client to remove the player.
    /// </summary>
    public class RemovePlayerEvent : BaseNetworkWithIdEvent
    {
        public RemovePlayerEvent() : this(null)
        {
        }

        /// <summary>
        /// With no player no id is added, and Execute would fail on an empty id list.
        /// </summary>
        public RemovePlayerEvent(BasePlayer removedPlayer)
        {
            if (removedPlayer == null)
            {
                return;
            }

            MultiplayerSystem.Instance.ObjectManager.Register(removedPlayer);
            NetworkIdList.Add(removedPlayer.NetworkId);
        }

        /// <summary>
        /// Execute the event and do whatever is needed.
        /// </summary>
        public override void Execute()
        {
            if (!MultiplayerSystem.IsClient)
            {
                return;
            }

            BasePlayer serverPlayer = MultiplayerSystem.Instance.ObjectManager.Get<BasePlayer>(NetworkIdList[0]);

            if (serverPlayer == null)
            {
                return;
            }

            // The skill system is torn down before the player leaves the scene and level.
            serverPlayer.SkillSystem.Teardown();

            Program.RootScene.Players.Remove(serverPlayer);
            Program.RootScene.Level.Remove(serverPlayer);

            if (Program.RootScene.Level.GameMode != null && Program.RootScene.Level.GameMode.Distributor != null)
            {
                Program.RootScene.Level.GameMode.Distributor.RemoveUnit(serverPlayer);
            }

            // Always free the network id
            MultiplayerSystem.Instance.ObjectManager.RemoveObject(serverPlayer.NetworkId);

            // The alternative player leaves the level too, and its id is released.
            if (serverPlayer.AlternativePlayer != null)
            {
                Program.RootScene.Level.Remove(serverPlayer.AlternativePlayer);
                // Always free the network id
                MultiplayerSystem.Instance.ObjectManager.RemoveObject(serverPlayer.AlternativePlayer.NetworkId);
            }
        }
    }
}
