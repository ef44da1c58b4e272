/*
 * Lets a client ask the server to switch its player to a stored character, sending the character
 * id and tracking values. On the server, Execute only acts for the sender's own player, and only
 * once per match. It takes the character data from the store rather than from the client and asks
 * the game mode whether the change is allowed. It answers refusals to the owning client. On
 * success it applies the data and queues the change, item and skill events.
 */
#region Using Directives

using CharacterStore;
using Delta.Utilities.Tracker;

using SoulcraftArena.Player;
using SoulcraftArena.Entities.Units.Player;

using SoulcraftArenaServerDatatypes;

#endregion

namespace SoulcraftArena.Multiplayer.Events
{   
    public class UpdatePlayerCharacterDataEvent : BaseNetworkWithIdEvent
    {
        private int characterId;
        private UserData trackingData;

        /// <summary>
        /// Chains with a null player, which still copies trackingData but returns before
        /// registering anything; ReadFromStream later overwrites the fields.
        /// </summary>
        public UpdatePlayerCharacterDataEvent()
            : this(null, -1)
        {
        }

        public UpdatePlayerCharacterDataEvent(BasePlayer player, int setCharacterId)
        {
            // the tracking data send over to server
            trackingData = Program.RootScene.TrackingInfo;

            if (player == null)
            {
                return;
            }

            characterId = setCharacterId;

            // Registration comes before reading NetworkId, and that id is the entry Execute looks
            // up at index 0.
            MultiplayerSystem.Instance.ObjectManager.Register(player);
            NetworkIdList.Add(player.NetworkId);
        }

        public override void Execute()
        {
            if (!MultiplayerSystem.IsServer)
            {
                return;
            }

            BasePlayer player = MultiplayerSystem.Instance.ObjectManager.Get<BasePlayer>(NetworkIdList[0]);
            // Only the sender's own character changes.
            if (player == null || MultiplayerSystem.Instance.GetPlayer(Client) != player)
            {
                return;
            }

            player.TrackingData = trackingData;

            // A second request in the same match gets PlayerAlreadyChangedEvent sent to the owning
            // client, and nothing changes.
            if (player.SendOutUpdatePlayerEventThisMatch)
            {
                MultiplayerSystem.Instance.EventManager.AddSendEvent(new PlayerAlreadyChangedEvent(), MultiplayerSystem.Instance.GetClient(player.NetworkOwnerId));
                return;
            }

            // The client supplies only the id; the data itself is looked up by the player's owner
            // id and that id.
            CharacterData clientCharacterData = CharacterData.CreateFromGrainData(Characters.Get(player.NetworkOwnerId, characterId));
            // A missing current character, level or game mode, or a refusal by the game mode,
            // answers the owner with DenyChangePlayerEvent and leaves the player untouched.
            if (player == null || player.CharacterData == null || player.ParentLevel == null || player.ParentLevel.GameMode == null || !player.ParentLevel.GameMode.CharacterChangeAllowed(clientCharacterData, player))
            {
                MultiplayerSystem.Instance.EventManager.AddSendEvent(new DenyChangePlayerEvent(), MultiplayerSystem.Instance.GetClient(player.NetworkOwnerId));
                return;
            }

            // remove the alternative character from the level
            if (player.AlternativePlayer != null)
            {
                MultiplayerSystem.Instance.EventManager.AddSendEvent(new RemoveUnitEvent(player.AlternativePlayer));
            }

            player.CharacterData = clientCharacterData;
            player.UpdatePropertiesToCharacterData(false);

            player.PlayerReady = true;
            // The once-per-match flag is set only after a successful change, so a denied request
            // can be sent again.
            player.SendOutUpdatePlayerEventThisMatch = true;

            // Change, items and skills are queued in this order with no client argument, unlike
            // the replies above, which name the owner.
            MultiplayerSystem.Instance.EventManager.AddSendEvent(new ChangePlayerEvent(player));
            MultiplayerSystem.Instance.EventManager.AddSendEvent(new SetPlayerItemsEvent(player, false, -1));
            MultiplayerSystem.Instance.EventManager.AddSendEvent(new SetPlayerSkillsEvent(player, player.SkillPoints, -1, false));
        }

        public override void WriteToStream(System.IO.BinaryWriter writer, ReadWriteMode mode)
        {
            base.WriteToStream(writer, mode);

            writer.Write(characterId);
            // The user id is not written; the receiver rebuilds it from the connection's
            // authentication data.
            writer.Write(trackingData.Version);
            writer.Write(trackingData.Platform);
            writer.Write(trackingData.Accountlevel);
        }

        public override void ReadFromStream(System.IO.BinaryReader reader, ReadWriteMode mode)
        {
            base.ReadFromStream(reader, mode);

            characterId = reader.ReadInt32();

            int setVersion = reader.ReadInt32();
            int setPlatform = reader.ReadInt32();
            int setAccountlevel = reader.ReadInt32();

            // The three ints are read in the same order WriteToStream writes them, and the user id
            // comes from the client's EncryptedUserIdTokenData.
            trackingData = new UserData(((object)Client.RemoteAuthenticationData as Delta.Utilities.Authentication.Authentication.EncryptedUserIdTokenData).UserId, setVersion, setPlatform, setAccountlevel);            
        }
    }
}
