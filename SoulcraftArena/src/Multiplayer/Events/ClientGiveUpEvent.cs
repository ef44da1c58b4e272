/*
 * Runs on the server when a client gives up. It maps the sending connection to its player and
 * starts that player's surrender countdown, leaving a countdown that is already running untouched;
 * clients ignore the event.
 */
namespace SoulcraftArena.Multiplayer.Events
{
    using Delta.Utilities.Helpers.Networking;
    using SoulcraftArena.Entities.Units;
    using SoulcraftArena.Entities.Units.Player;
    using SoulcraftArena.Helpers;
    using SoulcraftArena.Multiplayer.Session;
    using SoulcraftArena.UI.Scenes;
    using SoulcraftArenaServerDatatypes;

    /// <summary>
    /// Event, which causes the server to give up the including the clients team.
    /// </summary>
    public class ClientGiveUpEvent : BaseNetworkEvent
    {
        /// <summary>
        /// Execute the Event and do whatever is needed.
        /// </summary>
        public override void Execute()
        {
            // Only the server owns the countdown, so on a client the event does nothing.
            if (!MultiplayerSystem.IsServer)
            {
                return;
            }

            // The player comes from the connection that sent the event, not from any id in the
            // payload, so the event carries no player data of its own.
            BasePlayer player = MultiplayerSystem.Instance.GetPlayer(this.Client);

            // A value at or below zero means no countdown is running; a repeated request while it
            // is above zero does not restart it.
            if (player != null && player.RemainingDisconnectionTimeBySurrender <= 0)
            {
                // Starts the countdown at 3.
                player.RemainingDisconnectionTimeBySurrender = 3f;
            }
        }

        private void SendXpAndSkillEvents(BasePlayer player, float oldSkill, float newSkill)
        {
            PlayerContributionData contributionData = new PlayerContributionData
            {
                UserID = player.NetworkOwnerId,
                PlayerBaseXP = 0,
                PlayerXP = 0,
                CommunityBoostXP = 0,
                MatchGold = 0,
                VaultGold = player.VaultGold,
                WinStreak = player.WinStreak,
                MatchWon = false,
                Player = player
            };

            MultiplayerSystem.Instance.EventManager.AddSendEvent(new PlayerContributionEvent(player, contributionData), MultiplayerSystem.Instance.GetClient(player.NetworkOwnerId));

            byte oldMedalCategory = 0;
            // The old category is read before MatchmakingSkill is overwritten on the next line, so
            // LastMedal reflects the skill before the change and Medal the skill after it.
            player.LastMedal = MultiplayerSystem.Instance.SkillMedalData.GetCategory(oldSkill, out oldMedalCategory);
            player.MatchmakingSkill = newSkill;

            byte newMedalCategory = 0;
            player.Medal = MultiplayerSystem.Instance.SkillMedalData.GetCategory(newSkill, out newMedalCategory);

            MatchmakingSkillEvent skillEvent = new MatchmakingSkillEvent(player, oldMedalCategory, newMedalCategory);
            MultiplayerSystem.Instance.EventManager.AddSendEvent(skillEvent, MultiplayerSystem.Instance.GetClient(player.NetworkOwnerId));
        }
    }
}
