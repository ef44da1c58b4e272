/*
 * Tells clients to call ActivateAlternativePlayer on a player, which the sender names by
 * registering it and putting its network id in NetworkIdList.
 */
#region Using Directives

using SoulcraftArena.Entities.Units.Player;

#endregion

namespace SoulcraftArena.Multiplayer.Events
{

    public class AlternativePlayerEvent : BaseNetworkWithIdEvent
    {
        private BasePlayer playerToSwitch;
        
        public AlternativePlayerEvent()
            : this(null)
        {
        }

        public AlternativePlayerEvent(BasePlayer playerToSwitch)
        {
            this.playerToSwitch = playerToSwitch;

            if (playerToSwitch != null)
            {
                MultiplayerSystem.Instance.ObjectManager.Register(playerToSwitch);
                NetworkIdList.Add(playerToSwitch.NetworkId);
            }
        }

        /// <summary>
        /// Only clients act; the field is overwritten with the player found under the first id in
        /// NetworkIdList, and nothing happens if none is found.
        /// </summary>
        public override void Execute()
        {
            if (MultiplayerSystem.IsClient)
            {
                playerToSwitch = MultiplayerSystem.Instance.ObjectManager.Get<BasePlayer>(NetworkIdList[0]);
                if (playerToSwitch != null)
                {
                    playerToSwitch.ActivateAlternativePlayer();
                }
            }
        }
    }
}
