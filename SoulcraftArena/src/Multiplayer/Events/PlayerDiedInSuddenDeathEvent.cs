namespace SoulcraftArena.Multiplayer.Events
{
    using Delta.Rendering;
    using Entities.Units.Player;
    using SoulcraftArenaServerDatatypes;
    using UI.Scenes;
    using Delta.Utilities.Datatypes;

    /// <summary>
    /// The player died in sudden death event.
    /// </summary>
    public class PlayerDiedInSuddenDeathEvent : BaseNetworkWithIdEvent
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PlayerDiedInSuddenDeathEvent" /> class.
        /// </summary>
        public PlayerDiedInSuddenDeathEvent() : this(null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PlayerDiedInSuddenDeathEvent"/> class.
        /// </summary>
        /// <param name="player">
        /// The player.
        /// </param>
        public PlayerDiedInSuddenDeathEvent(BasePlayer player)
        {
            // The id list is the whole payload, so no stream overrides are needed.
            if (player != null)
            {
                MultiplayerSystem.Instance.ObjectManager.Register(player);
                this.NetworkIdList.Add(player.NetworkId);
            }
        }

        /// <summary>
        /// The execute.
        /// </summary>
        public override void Execute()
        {
            // Only clients mark the player; an unknown id is ignored.
            if (MultiplayerSystem.IsClient)
            {
                BasePlayer player =
                    MultiplayerSystem.Instance.ObjectManager.Get<BasePlayer>(this.NetworkIdList[0]);
                if (player != null)
                {                    
                    player.DiedWhileSuddenDeath = true;
                }
            }
        }
    }
}
