/*
 * A client's request to revive its dead player at once for gold, handled on the server only.
 */
using SoulcraftArena.UI.Scenes;
using SoulcraftArena.Entities.Units.Player;

namespace SoulcraftArena.Multiplayer.Events
{   
    public class TryInstantReviveEvent : BaseNetworkEvent
    {      
        public TryInstantReviveEvent()
        {
        }

        public override void Execute()
        {
            if (!MultiplayerSystem.IsServer)
            {
                return;
            }

            // The cast goes through object; a null OverrideScene ends the request.
            GameScene gameScene = (GameScene)(object)Program.OverrideScene;
            if (gameScene == null)
            {
                return;
            }

            BasePlayer player = MultiplayerSystem.Instance.GetPlayer(Client);
            if (player != null && player.IsDead)
            {
                // No instant revive during sudden death, judged against the game mode's
                // MaximumGameTime cast to int.
                if (gameScene.GameTimeProcessor.IsSuddenDeath((int)player.ParentLevel.GameMode.MaximumGameTime))
                {
                    return;
                }

                // The player must have been dead for more than one second; since &&
                // short-circuits, no gold is taken before then, and Revive runs only if TryPayGold
                // succeeds.
                if (player.DeadTime > 1.0f && player.TryPayGold(player.CurrentInstantReviveGoldCost, Tracking.TrackingMainCategory.IngameRevive))
                {
                    player.Revive();
                }
            }
        }
    }   
}
