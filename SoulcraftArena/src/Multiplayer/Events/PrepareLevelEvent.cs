/*
 * Sends the match's player list, the receiver's own player id and the game mode to clients before
 * a level starts. Each player's alternative player is appended as an extra record. The reader
 * collects these records into a dictionary keyed by owner id, and Execute then links them back
 * onto the matching players. Execute assigns all characters, marks the client's own character,
 * attaches alternatives and then starts the level. The field order in WriteToStream must match
 * ReadFromStream exactly.
 */
using System.Collections.Generic;
using System.IO;
using Delta.Utilities.Helpers;
using SoulcraftArena.Entities.Units.Player;
using SoulcraftArena.Level.GameModes;
using SoulcraftArenaServerDatatypes;

namespace SoulcraftArena.Multiplayer.Events
{
    public class PrepareLevelEvent : BaseNetworkEvent
    {
        private MatchmakingGameMode gameMode;
        private IList<BasePlayer> players;
        /// <summary>
        /// Filled only by ReadFromStream; it stays empty on the side that built the event.
        /// </summary>
        private Dictionary<int, BasePlayer> receivedAlternativePlayersByOwnerNetworkId;
        private int ownedPlayerNetworkId;

        /// <summary>
        /// This parameterless path is the one deserialization uses: players are null and gameMode
        /// is the zero enum value until ReadFromStream fills them.
        /// </summary>
        public PrepareLevelEvent()
            : this(null, null, 0)
        {
        }

        public PrepareLevelEvent(IList<BasePlayer> players, BasePlayer setOwnedPlayer, MatchmakingGameMode gameMode)
        {
            IsLoadingEvent = true;
            this.gameMode = gameMode;
            this.players = players;
            if (setOwnedPlayer != null)
            {
                // Registering first ensures the player has a network id before that id is copied.
                MultiplayerSystem.Instance.ObjectManager.Register(setOwnedPlayer);
                ownedPlayerNetworkId = setOwnedPlayer.NetworkId;
            }

            receivedAlternativePlayersByOwnerNetworkId = new Dictionary<int, BasePlayer>();
        }

        public override void Execute()
        {
            if (MultiplayerSystem.IsClient)
            {
                MultiplayerSystem.Instance.SetMultiplayerCharacters(players);
                foreach (BasePlayer player in players)
                {
                    if (player.NetworkId == ownedPlayerNetworkId)
                        MultiplayerSystem.Instance.SetOwnCharacter(player);

                    BasePlayer alternativePlayer = null;
                    // A player with no entry in the received records keeps its current
                    // AlternativePlayer.
                    if (receivedAlternativePlayersByOwnerNetworkId.TryGetValue(player.NetworkId, out alternativePlayer))
                    {
                        player.AlternativePlayer = alternativePlayer;
                    }
                }

                Program.RootScene.TryStartLevel(BaseGameMode.CreateGameModeFromMatchmakingMode(gameMode));
            }
        }

        public override void WriteToStream(BinaryWriter writer, ReadWriteMode mode)
        {
            // The base and the player list always use ReadWriteMode.All, whatever mode is passed
            // in.
            base.WriteToStream(writer, ReadWriteMode.All);
            Helpers.ObjectHelper.ListToStream(writer, ReadWriteMode.All, players);
            writer.Write(ownedPlayerNetworkId);
            writer.Write((int) gameMode);

            List<BasePlayer> rematchedPlayers = new List<BasePlayer>();
            foreach (BasePlayer player in players)
            {
                if (player.AlternativePlayer == null)
                    continue;

                rematchedPlayers.Add(player.AlternativePlayer);
            }

            // Layout of the tail: a count, then each alternative player followed by an int id.
            writer.Write(rematchedPlayers.Count);
            foreach (BasePlayer player in rematchedPlayers)
            {
                Helpers.ObjectHelper.WriteToStream(writer, mode, player);
                // The id written is the alternative's own AlternativePlayer id; the reader uses it
                // as the owner key.
                writer.Write(player.AlternativePlayer.NetworkId);
            }
        }

        public override void ReadFromStream(BinaryReader reader, ReadWriteMode mode)
        {
            base.ReadFromStream(reader, ReadWriteMode.All);
            players = Helpers.ObjectHelper.ListFromStream<BasePlayer>(reader, ReadWriteMode.All);
            ownedPlayerNetworkId = reader.ReadInt32();
            gameMode = (MatchmakingGameMode) reader.ReadInt32();

            int receivedAlternativePlayersCount = reader.ReadInt32();
            for (int i = 0; i < receivedAlternativePlayersCount; i++)
            {
                BasePlayer nextPlayer = Helpers.ObjectHelper.ReadFromStream<BasePlayer>(reader, mode);
                int ownerNetworkId = reader.ReadInt32();
                Log.Info("Adding " + nextPlayer + " for " + ownerNetworkId);

                // If an owner id appears twice, the first record wins and later ones are dropped.
                if (!receivedAlternativePlayersByOwnerNetworkId.ContainsKey(ownerNetworkId))
                    receivedAlternativePlayersByOwnerNetworkId.Add(ownerNetworkId, nextPlayer);
            }
        }
    }
}
