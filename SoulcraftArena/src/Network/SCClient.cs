/*
 * Talks to the game's lobby and account server over the library networking client: it connects on
 * construction, dispatches each incoming message by type to a handler that updates state on
 * Program.RootScene, and turns outgoing requests into binary payloads. Requests and answers are
 * paired through the public Available flags. A Send…Query method clears a flag, the matching
 * handler sets it once the reply has been read, and a Get…Result method or a polling loop reads
 * the value and clears the flag again. Because the server reads fields in a fixed order, the write
 * order in each Send method and the read order in each handler case are part of the protocol.
 */
using System.IO;
using Delta.Utilities.Helpers.Networking;
using Delta.Utilities.Authentication;
using Delta.Utilities.Compression;
using Delta.Utilities.Helpers;
using Delta.Utilities.Friends;
using System.Net.Sockets;
using SoulcraftArena.Player;
using System.Collections.Generic;
using Delta.Utilities.Tracker;
using SoulcraftArenaServerDatatypes;
using Delta.UserInterface.I18n;
using SoulcraftArena.UI.Scenes.Popups.Menu;
using SoulcraftArena.Multiplayer.Lobby;
using SoulcraftArena.Helpers;
using System.Threading;
using SoulcraftArena.Equipment;
using SoulcraftArena.UI.Scenes.Pages.MainPages;
using SoulcraftArena.UI.Controls;
using SoulcraftArena.Rewards;
using SoulcraftArena.Billing.Caldato;

namespace SoulcraftArena.Network
{
    /// <summary>
    /// Connection, ErrorData, Send and SendBytes, which are used unqualified below, come from the
    /// Client base class. ErrorData carries the last status code that handlers and
    /// BlockUntilPurchaseResponse report to callers.
    /// </summary>
    public class SCClient : Delta.Utilities.Helpers.Networking.Client
    {
        /// <summary>
        /// Set by the ServerAuthenticationStatus handler. It is only meaningful while
        /// AuthenticationResultAvailable is true, and GetAuthenticationResult hands it out once.
        /// </summary>
        private bool authenticationSuccess = false;
        private string purchaseString;

        /// <summary>
        /// Server verdict from ServerProcessPurchaseResult. It is valid only while
        /// PurchaseResponseAvailable is true.
        /// </summary>
        private bool purchaseResponseSuccess = false;

        /// <summary>
        /// Reset to null at the start of every matchmaking result, so a refused match leaves null
        /// rather than the previous game.
        /// </summary>
        private GameData joinGameData;

        public bool purchaseClientFailure = true;

        /// <summary>
        /// Product ids are written as raw Int32 values by SendPurchaseProduct, so each number must
        /// match what the server expects for that product.
        /// </summary>
        public const int Hero100XPFor50GoldProductId = 52;
        public const int HeroUpgradeDamageFor10GoldTimesLevelProductId = 53;
        public const int HeroUpgradeHealthFor10GoldTimesLevelProductId = 54;
        public const int HeroUpgradeSpeedFor10GoldTimesLevelProductId = 55;
        public const int HeroUpgradeDeathCooldownFor10GoldTimesLevelProductId = 56;
        public const int HeroUpgradeTitanCooldownFor10GoldTimesLevelProductId = 57;
        public const int HeroUpgradeXPBoosterLevelProductId = 58;
        public const int ItemUpgradeLevelProductId = 59;
        public const int ItemCrateBoughtProductId = 60;

        public const int ItemCrateCostInGold = 200;

        /// <summary>
        /// Set true by the authentication handler and cleared by GetAuthenticationResult, so each
        /// result is consumed exactly once.
        /// </summary>
        public bool AuthenticationResultAvailable { get; private set; }

        /// <summary>
        /// Set by the ServerProcessPurchaseResult handler. BlockUntilPurchaseResponse polls it, and
        /// GetProcessPurchaseResult consumes it.
        /// </summary>
        public bool PurchaseResponseAvailable { get; private set; }

        /// <summary>
        /// Cleared by SendUserInfoQuery and set at the end of the account details handler on both
        /// the success and the failure path, so a waiting caller is released either way.
        /// </summary>
        public bool UserInfoAvailable { get; private set; }

        /// <summary>
        /// Cleared by SendAvailableItemListQuery and set after the equipment list has been read
        /// into EquipmentManager.
        /// </summary>
        public bool ItemInfoAvailable { get; private set; }

        public bool FriendsInfoAvailable { get; private set; }

        /// <summary>
        /// Cleared by SendProductInfoQuery and set after ProductManager has read the product data.
        /// </summary>
        public bool ProductInformationAvailable { get; private set; }

        /// <summary>
        /// Set on both the accept and the refuse branch of the matchmaking result, and cleared by
        /// GetMatchmakingQueryResult.
        /// </summary>
        public bool JoinGameDataAvailable { get; private set; }

        /// <summary>
        /// Set to 1 whenever a match is accepted; nothing else in this class changes it.
        /// </summary>
        public int JoinConnectionDelay { get; private set; }

        /// <summary>
        /// Recorded by the matchmaking send methods so that the result handler can pick the
        /// ServerFull message for TV mode.
        /// </summary>
        public MatchmakingGameMode JoinGameMode { get; private set; }

        /// <summary>
        /// Static, so it is shared by every client instance. Its value is appended to the failure
        /// message boxes of the equip and purchase result handlers.
        /// </summary>
        static int lastSendPurchaseProductId = 0;

        /// <summary>
        /// The maximum message type count is the number of Messages enum values, so every enum
        /// member fits in the base class message table. The authentication data is sent in
        /// WelvofenToken mode together with the protocol version.
        /// </summary>
        public SCClient(string setServerAddress, int setServerPort, Delta.Utilities.Authentication.Authentication.EncryptedUserIdTokenData authenticationData) : 
                base(setServerAddress, setServerPort, SoulcraftVersionInfo.SoulcraftVersion.ProtocolVersion, (byte)Delta.Utilities.Authentication.Authentication.AuthenticationMode.WelvofenToken, authenticationData, (byte)EnumHelper.GetCount<Messages>(), 16000)
        {
             // Connecting from the constructor means a new instance is already connecting when it
             // is returned; results come back later through MessageReceivedDelegate.
             Connect(); //Connect for client started async connect proceedure
        }

        public override void Connect()
        {
            // The handler is assigned after base.Connect, so it is attached to the Connection as
            // it stands once connecting has begun. Every later Connect call attaches it again.
            base.Connect(); //Connect for client started async connect proceedure
            
            Connection.MessageReceived = MessageReceivedDelegate;
        }
        
        /// <summary>
        /// Supplies the client data object the base class works with, passing null as its first
        /// argument together with the authentication data and the message type limit.
        /// </summary>
        protected override ClientData CreateClientData(BaseAuthenticationData authenticationData, byte setMaxMessageTypes)
        {
            return new ClientData(null, authenticationData, setMaxMessageTypes);
        }

        /// <summary>
        /// Busy-waits on the calling thread, sleeping 1 ms per round, until a purchase response
        /// arrives or the timeout passes. With timeoutSeconds 5 it returns after about five seconds
        /// at most. It does not clear the flag, so GetProcessPurchaseResult can still read the
        /// result afterwards.
        /// </summary>
        public bool BlockUntilPurchaseResponse(float timeoutSeconds)
        {
            System.DateTime dateTimeStart = System.DateTime.UtcNow;

            while (!PurchaseResponseAvailable && (System.DateTime.UtcNow - dateTimeStart).TotalSeconds < timeoutSeconds)
            {
                Thread.Sleep(1);
            }

            // On timeout the error is recorded in ErrorData as OperationTimeout, so callers can
            // tell a timeout apart from a server rejection.
            if (!PurchaseResponseAvailable)
            {
                ErrorData.IsError = true;
                ErrorData.StatusCode = (byte)StatusCode.OperationTimeout;
            }

            return PurchaseResponseAvailable;
        }

        /// <summary>
        /// Runs for every incoming message. The byte is cast to Messages and matched; a type with
        /// no case is silently ignored. Each case must read exactly the fields the server wrote, in
        /// the same order, or the values that follow are misread.
        /// </summary>
        public void MessageReceivedDelegate(ClientData client, byte messageType, BinaryReader data)
        {
            Messages messageIdentifier = (Messages)messageType;

            switch (messageIdentifier)
            {
                case Messages.ServerAuthenticationStatus:
                    {
                        // The status byte goes straight into ErrorData before the flag is raised,
                        // so a caller seeing the flag can also read the code.
                        authenticationSuccess = data.ReadBoolean();
                        ErrorData.StatusCode = data.ReadByte();

                        AuthenticationResultAvailable = true;
                    }
                    break;

                case Messages.ServerSendProductInformationResult:
                    {
                        // The error flag and status byte are read only to move past them, so
                        // ProductManager starts reading at the product data.
                        bool isError = data.ReadBoolean();

                        byte statusCode = data.ReadByte();

                        Program.RootScene.ProductManager.ReadFromStream(data);

                        ProductInformationAvailable = true;
                    }
                    break;

                case Messages.ServerSendAccountDetails:
                    {
                        // The whole payload is compressed. It is read in one go, decompressed and
                        // wrapped in a separate in-memory reader, and every field below comes from
                        // that reader rather than from data.
                        MemoryStream memoryStream = new MemoryStream(SimpleCompression.DeCompress(data.ReadBytes((int)data.BaseStream.Length)));
                        BinaryReader readStream = new BinaryReader(memoryStream);

                        byte statusCode = readStream.ReadByte();
                        bool isRegistered = readStream.ReadBoolean();

                        ErrorData.StatusCode = statusCode;

                        // User info is loaded only when the status is Ok and the account is
                        // registered; any other combination takes the failure path.
                        if (statusCode == (byte)StatusCode.Ok && isRegistered)
                        {
                            Program.RootScene.UserInfo.ReadFromStream(readStream);
                            // The display name from the server is replaced by the one the root
                            // scene already holds.
                            Program.RootScene.UserInfo.DisplayName = Program.RootScene.DisplayName;

                            ErrorData.IsError = false;

                            // A negative SaleAmount is turned into a one-time message. For
                            // example, SaleAmount -150 gives addedGold 150, OwnsEternityPack is
                            // cleared, SaleAmount is set to 0, and the account page opens with a
                            // message about 150 extra Gold.
                            if (Program.RootScene.UserInfo.SaleAmount < 0)
                            {
                                int addedGold = -Program.RootScene.UserInfo.SaleAmount;
                                Program.RootScene.UserInfo.OwnsEternityPack = false; //Negative Gold balance means eternity pack, reset it since its monthly now
                                Program.RootScene.UserInfo.SaleAmount = 0; //do not track this change, server knows

                                Program.RootScene.ShowMessageBox("Monthly Ladder Reset", "Congratulations, you got " + addedGold + " extra Gold due to your rank! Keep it up for this month, everyone starts at the same skill level.", MessageBoxPopup.MessageButton.OK);
                                Program.RootScene.OpenPage(typeof(AccountPage));
                            }
                        }
                        else
                        {
                            // On failure the connection is disposed. Creating or updating the
                            // account failing sends the user back to authentication selection; any
                            // other status only shows a sync-failed message with the status name
                            // appended.
                            ErrorData.IsError = true;

                            client.Dispose();

                            if (statusCode == (byte)StatusCode.CreateHoSAccountFailed || statusCode == (byte)StatusCode.UpdateHoSAccountFailed)
                            {
                                Program.RootScene.ShowMessageBox(Localization.Get("messageheader_info"), Localization.Get("messagetext_accountcreationfailed") + "(" + (StatusCode)statusCode + ")", MessageBoxPopup.MessageButton.OK);
                                Program.RootScene.OpenPage(typeof(AuthenticationSelectionPage));
                            }
                            else
                                Program.RootScene.ShowMessageBox(Localization.Get("messageheader_info"), Localization.Get("messagetext_accountsyncfailed") + "(" + (StatusCode)statusCode + ")", MessageBoxPopup.MessageButton.OK);
                        }

                        memoryStream.Close();

                        // The wait lock is released and UserInfoAvailable is raised on both
                        // branches, so the UI never stays locked after an account details reply.
                        Program.RootScene.DeactivateWaitLock();

                        UserInfoAvailable = true;
                    }
                    break;

                case Messages.ServerAvailableItemResult:
                    {
                        // Same compressed layout as the account details: the payload is
                        // decompressed whole before EquipmentManager reads it.
                        MemoryStream memoryStream = new MemoryStream(SimpleCompression.DeCompress(data.ReadBytes((int)data.BaseStream.Length)));
                        BinaryReader readStream = new BinaryReader(memoryStream);

                        Program.RootScene.EquipmentManager.ReadAvailableEquipment(readStream);

                        memoryStream.Close();

                        ItemInfoAvailable = true;
                    }
                    break;

                case Messages.ServerMatchmakingResult:
                    {
                        // Status is stored first because both branches and
                        // GetMatchmakingQueryResult callers rely on ErrorData to explain the
                        // outcome.
                        byte statusCode = data.ReadByte();
                        ErrorData.StatusCode = statusCode;

                        bool canJoin = data.ReadBoolean();

                        joinGameData = null;

                        if (canJoin)
                        {
                            int setGameServerPort = data.ReadInt32();
                            // The local game server IP is optional: it is read only if bytes
                            // remain after the port, otherwise it is 0. Shorter replies that carry
                            // only the port therefore still parse.
                            int setLocalGameServerIP = data.BaseStream.Position < data.BaseStream.Length ? data.ReadInt32() : 0;

                            JoinConnectionDelay = 1;

                            // The game server host is always the lobby server address; only the
                            // port and the local IP come from the reply.
                            joinGameData = new GameData(SoulcraftVersionInfo.SoulcraftVersion.ProtocolVersion, NetworkHelper.SoulcraftArenaLobbyServerAddress.Item1, setGameServerPort, setLocalGameServerIP);

                            JoinGameDataAvailable = true;
                        }
                        else
                        {
                            // On ServerFull any open popup is closed first so the message box is
                            // not stacked behind it. TV mode gets its own text because it depends
                            // on a local TV server running.
                            if(statusCode == (byte)StatusCode.ServerFull) 
                            {
                                if(Program.RootScene.IsAnyPopupOpen()) 
                                {
                                    Program.RootScene.ClosePopupScene();
                                }

                                Program.RootScene.ShowMessageBox(Localization.Get("messageheader_info"), JoinGameMode == MatchmakingGameMode.TvMode ? "No TV Server locally found, please start TV Mode first!" : Localization.Get("messagetext_server_full"), MessageBoxPopup.MessageButton.OK);
                            }
                            else
                            {
                                Log.Info("Received game server directJoin false, and no error");
                                // A refusal without ServerFull overwrites the status in ErrorData
                                // with 9.
                                ErrorData.StatusCode = 9;
                            }

                            // The flag is raised on refusal too, so a poller stops waiting;
                            // GetMatchmakingQueryResult then returns the null joinGameData.
                            JoinGameDataAvailable = true;
                        }
                    }
                    break;

                case Messages.ServerUpdateCharacterResult:
                    {
                        bool isSuccess = data.ReadBoolean();

                        if(isSuccess) 
                        {
                            // Unlike the account details, the updated user info here is read
                            // directly from the uncompressed message stream, right after the
                            // success flag.
                            Program.RootScene.UserInfo.ReadFromStream(data);
                        }
                    }
                    break;

                case Messages.ServerChangeEquippedTitanResult:
                    {
                        // On success a fresh account details query is sent so user info is
                        // reloaded from the server instead of patched locally. On failure a
                        // message shows the message type and lastSendPurchaseProductId. The skin,
                        // skin removal, product purchase and item change results follow the same
                        // pattern.
                        bool isSuccess = data.ReadBoolean();

                        if (isSuccess)
                        {
                            SendUserInfoQuery(Program.RootScene.TrackingInfo);
                        }
                        else
                        {
                            Program.RootScene.ShowMessageBox(Localization.Get("messageheader_info"), Localization.Get("messagetext_buyequipmentfailed") + " " + messageIdentifier + " " + SCClient.lastSendPurchaseProductId, MessageBoxPopup.MessageButton.OK);
                        }
                    }
                    break;

                case Messages.ServerChangeEquippedSkinResult:
                    {
                        bool isSuccess = data.ReadBoolean();

                        if (isSuccess)
                        {
                            SendUserInfoQuery(Program.RootScene.TrackingInfo);
                        }
                        else
                        {
                            Program.RootScene.ShowMessageBox(Localization.Get("messageheader_info"), Localization.Get("messagetext_buyequipmentfailed") + " " + messageIdentifier + " " + SCClient.lastSendPurchaseProductId, MessageBoxPopup.MessageButton.OK);
                        }
                    }
                    break;

                case Messages.ServerRemoveEquippedSkinResult:
                    {
                        bool isSuccess = data.ReadBoolean();

                        if (isSuccess)
                        {
                            SendUserInfoQuery(Program.RootScene.TrackingInfo);
                        }
                        else
                        {
                            Program.RootScene.ShowMessageBox(Localization.Get("messageheader_info"), Localization.Get("messagetext_buyequipmentfailed") + " " + messageIdentifier + " " + SCClient.lastSendPurchaseProductId, MessageBoxPopup.MessageButton.OK);
                        }
                    }
                    break;

                case Messages.ServerClaimRewardResult:
                    {
                        bool isSuccess = data.ReadBoolean();

                        if (isSuccess)
                        {
                            // A claimed reward is applied by reloading the account details, the
                            // same way as the equipment changes.
                            SendUserInfoQuery(Program.RootScene.TrackingInfo);
                        }
                        else
                        {
                            Program.RootScene.ShowMessageBox(Localization.Get("messageheader_info"), Localization.Get("messagetext_rewardclaimfailed"), MessageBoxPopup.MessageButton.OK);
                        }
                    }
                    break;

                case Messages.ServerProcessPurchaseResult:
                    // Only the boolean is stored here; BlockUntilPurchaseResponse or
                    // GetProcessPurchaseResult picks it up.
                    purchaseResponseSuccess = data.ReadBoolean();

                    PurchaseResponseAvailable = true;
                    break;

                case Messages.ServerPurchaseProductResult:
                    {
                        bool isSuccess = data.ReadBoolean();

                        if (isSuccess)
                        {
                            SendUserInfoQuery(Program.RootScene.TrackingInfo);
                        }
                        else
                        {
                            Program.RootScene.ShowMessageBox(Localization.Get("messageheader_info"), Localization.Get("messagetext_buyequipmentfailed") + " " + messageIdentifier + " " + SCClient.lastSendPurchaseProductId, MessageBoxPopup.MessageButton.OK);
                        }
                    }
                    break;

                case Messages.ServerUpdateRateInformationResult:
                    {
                        // The flag is read and discarded, so this reply has no effect beyond being
                        // consumed.
                        bool isSuccess = data.ReadBoolean();
                    }
                    break;

                case Messages.ServerChangeEquippedItemResult:
                    {
                        bool isSuccess = data.ReadBoolean();

                        if (isSuccess)
                        {
                            SendUserInfoQuery(Program.RootScene.TrackingInfo);
                        }
                        else
                        {
                            Program.RootScene.ShowMessageBox(Localization.Get("messageheader_info"), Localization.Get("messagetext_buyequipmentfailed") + " " + messageIdentifier + " " + SCClient.lastSendPurchaseProductId, MessageBoxPopup.MessageButton.OK);
                        }
                    }
                    break;

                case Messages.ServerGetOnlineStatusResult:
                    {
                        bool isSuccess = data.ReadBoolean();

                        // The set is created before the success check, so a failed reply replaces
                        // the online friends with an empty set rather than keeping the old one.
                        HashSet<long> loggedInUserIdSet = new HashSet<long>();

                        if (isSuccess)
                        {
                            // The reply is a count followed by that many Int64 user ids. Duplicate
                            // ids collapse in the HashSet.
                            int loggedInCount = data.ReadInt32();

                            for (int loggedInCounter = 0; loggedInCounter < loggedInCount; loggedInCounter++)
                            {
                                long loggedInUserId = data.ReadInt64();
                                loggedInUserIdSet.Add(loggedInUserId);
                            }
                        }

                        Program.RootScene.FriendManager.OnlineFriendIdSet = loggedInUserIdSet;
                    }
                    break;

                case Messages.ServerSendChatMessageResult:
                    {
                        ChatMessage chatMessage = new ChatMessage();
                        chatMessage.ReadFromStream(data);

                        // Messages are only queued here; showing them is left to whoever drains
                        // IncomingChatMessages.
                        Program.RootScene.IncomingChatMessages.Enqueue(chatMessage);
                    }
                    break;

                case Messages.ServerFriendInvitationToGroup:
                    {
                        long inviterUserId = data.ReadInt64();

                        // The inviter is queued, recorded as pending and flagged as changed,
                        // whether or not they are in the friend list.
                        Program.RootScene.IncomingFriendGroupInvitations.Enqueue(inviterUserId);
                        Program.RootScene.PendingFriendGroupInvitations.Add(inviterUserId);
                        Program.RootScene.PendingFriendGroupInvitationChanged = true;

                        // A notification is shown only for a known friend. Without a profile
                        // picture the fixed material name is used as the icon.
                        Friend friend = Program.RootScene.FriendManager.GetFriend(inviterUserId);
                        if(friend != null) 
                        {
                            var notification = new Notification(Localization.Get("friends_player_invited_you", new string[] {friend.Name}));
                            if (Program.RootScene.ProfilePictureManager.ProfilePictureAvailable(friend.PictureData))
                            {
                                notification.LeftMaterialName = Program.RootScene.ProfilePictureManager.GetPictureMaterialName(friend.PictureData);
                            }
                            else
                            {
                                notification.LeftMaterialName = "IngameblockCharfaceUnknown";
                            }
                            Program.RootScene.Notify(notification);
                        }
                    }
                    break;

                case Messages.ServerFriendGroupCreated:
                    {
                        bool isLocal = data.ReadBoolean();

                        long userId = data.ReadInt64();
                        int groupId = data.ReadInt32();
                        bool isConnected = data.ReadBoolean();

                        // A connected reply replaces CurrentGroup with a new group holding only
                        // the reported user.
                        if (isConnected)
                        {
                            Program.RootScene.CurrentGroup = new Group(groupId, isLocal);
                            Program.RootScene.CurrentGroup.Players.Add(userId);
                        }
                        else
                        {
                            // A disconnected reply marks the group as disbanded only if it is the
                            // current group, so replies for other groups do nothing.
                            if(Program.RootScene.CurrentGroup != null && Program.RootScene.CurrentGroup.Id == groupId) 
                            {
                                Program.RootScene.CurrentGroup.Disbanded = true;
                            }
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// BinaryWriter writes the string with a length prefix, so the server must read it as a
        /// length-prefixed string.
        /// </summary>
        public void SendString(byte messageType, string data)
        {
            using (MemoryStream memoryStream = new MemoryStream())
            {
                BinaryWriter writer = new BinaryWriter(memoryStream);

                writer.Write(data);
                // Flushing before Send ensures every written byte has reached the memory stream
                // that is handed over.
                writer.Flush();

                Send(messageType, memoryStream);
            }
        }

        public void SendUserInfoQuery(UserData userData)
        {
            // The flag is cleared before sending so an earlier reply cannot be mistaken for the
            // answer to this query.
            UserInfoAvailable = false;

            using (MemoryStream memoryStream = new MemoryStream())
            {
                BinaryWriter writer = new BinaryWriter(memoryStream);
                
                writer.Write(userData.Platform);
                writer.Flush();

                Send((byte)Messages.ClientGetAccountDetails, memoryStream);
            }
        }   

        public void SendAvailableItemListQuery()
        {
            ItemInfoAvailable = false;

            // This request carries no payload; the server answers with ServerAvailableItemResult.
            Send((byte)Messages.ClientGetAvailableEquipment, null);
        }

        public void SendProductInfoQuery(UserData userData)
        {
            ProductInformationAvailable = false;

            using (MemoryStream memoryStream = new MemoryStream())
            {
                BinaryWriter writer = new BinaryWriter(memoryStream);

                writer.Write(userData.Platform);
                writer.Flush();

                Send((byte)Messages.ClientSendProductInformation, memoryStream);
            }
        }

        public void SendMatchmakingQuery(MatchmakingGameMode gameMode, int tvModeServerLocalIp)
        {
            // The mode is stored before sending so the result handler can use it even if the reply
            // arrives quickly.
            JoinGameMode = gameMode;

            using (MemoryStream memoryStream = new MemoryStream())
            {
                BinaryWriter writer = new BinaryWriter(memoryStream);

                writer.Write((byte)gameMode);
                // The local IP is always written, even outside TV mode, because the server reads a
                // fixed layout after the mode byte.
                writer.Write(tvModeServerLocalIp);

                Send((byte)Messages.ClientMatchMe, memoryStream);
            }
        }

        /// <summary>
        /// Same as SendMatchmakingQuery but for the current group; only the mode byte is sent.
        /// </summary>
        public void SendGroupMatchmakingQuery(MatchmakingGameMode gameMode)
        {
            JoinGameMode = gameMode;

            using (MemoryStream memoryStream = new MemoryStream())
            {
                BinaryWriter writer = new BinaryWriter(memoryStream);

                writer.Write((byte)gameMode);

                Send((byte)Messages.ClientMatchGroup, memoryStream);
            }
        }

        /// <summary>
        /// Returns a reply once and clears the flag. Null means either no reply yet or a refused
        /// match, and ErrorData.StatusCode tells the two apart.
        /// </summary>
        public GameData GetMatchmakingQueryResult()
        {
            if (!JoinGameDataAvailable)
            {
                return null;
            }

            JoinGameDataAvailable = false;
            return joinGameData;
        }

        public void SendInviteFriendToGroup(long friendUserId)
        {
            using (MemoryStream memoryStream = new MemoryStream())
            {
                BinaryWriter writer = new BinaryWriter(memoryStream);
                writer.Write(friendUserId);

                Send((byte)Messages.ClientInviteFriendToGroup, memoryStream);
            }
        }

        public void SendJoinFriendGroup(long friendUserId, bool isJoin)
        {
            using (MemoryStream memoryStream = new MemoryStream())
            {
                BinaryWriter writer = new BinaryWriter(memoryStream);
                writer.Write(friendUserId);
                writer.Write(isJoin);

                Send((byte)Messages.ClientJoinFriendGroup, memoryStream);
            }
        }

        public void SendChatMessage(string messageText)
        {
            using (MemoryStream memoryStream = new MemoryStream())
            {
                BinaryWriter writer = new BinaryWriter(memoryStream); 
                writer.Write(messageText);

                Send((byte)Messages.ClientSendChatMessage, memoryStream);
            }
        }

        /// <summary>
        /// The list is written as an Int32 count followed by each Int64 id, the layout the online
        /// status handler reads back. An empty list sends only the count 0.
        /// </summary>
        public void SendGetOnlineStatus(List<long> friendIdList)
        {
            using (MemoryStream memoryStream = new MemoryStream())
            {
                BinaryWriter writer = new BinaryWriter(memoryStream);

                writer.Write(friendIdList.Count);
                foreach (long friendUserId in friendIdList)
                {
                    writer.Write(friendUserId);
                }

                Send((byte)Messages.ClientGetOnlineStatus, memoryStream);
            }
        }

        /// <summary>
        /// Returns false both while no result has arrived and when authentication failed;
        /// AuthenticationResultAvailable tells the two apart.
        /// </summary>
        public bool GetAuthenticationResult()
        {
            if (!AuthenticationResultAvailable)
            {
                return false;
            }

            AuthenticationResultAvailable = false;

            return authenticationSuccess;
        }

        /// <summary>
        /// Payload order is reward id, then version, platform and account level, the same trailing
        /// fields most purchase and equip requests send.
        /// </summary>
        public void SendClaimReward(BaseReward reward, UserData userData)
        {
            Log.Info("Trying claim reward: " + reward.RewardId);

            using (MemoryStream memoryStream = new MemoryStream())
            {
                BinaryWriter writer = new BinaryWriter(memoryStream);

                writer.Write(reward.RewardId);
                writer.Write(userData.Version);
                writer.Write(userData.Platform);
                writer.Write(userData.Accountlevel);

                SendBytes((byte)Messages.ClientClaimReward, memoryStream.ToArray());
            }
        }

        public void SendUpdateCharacter(CharacterData character)
        {
            Log.Info("Trying update character: " + character.CharacterId);

            using (MemoryStream memoryStream = new MemoryStream())
            {
                BinaryWriter writer = new BinaryWriter(memoryStream);

                // Only the public part of the character is written, using the PublicInfo mode.
                character.WriteToStream(writer, ReadWriteMode.PublicInfo);

                SendBytes((byte)Messages.ClientUpdateCharacter, memoryStream.ToArray());
            }
        }

        /// <summary>
        /// The character id is written before the equipment id; the skin request below uses the
        /// same two-field layout.
        /// </summary>
        public void SendChangeEquippedTitan(int characterId, int userEquipmentId)
        {
            Log.Info("Trying to change titan: " + userEquipmentId);

            using (MemoryStream memoryStream = new MemoryStream())
            {
                BinaryWriter writer = new BinaryWriter(memoryStream);

                writer.Write(characterId);
                writer.Write(userEquipmentId);

                SendBytes((byte)Messages.ClientChangeEquippedTitan, memoryStream.ToArray());
            }
        }

        public void SendChangeEquippedSkin(int characterId, int userEquipmentId)
        {
            Log.Info("Trying to change skin: " + userEquipmentId);

            using (MemoryStream memoryStream = new MemoryStream())
            {
                BinaryWriter writer = new BinaryWriter(memoryStream);

                writer.Write(characterId);
                writer.Write(userEquipmentId);

                SendBytes((byte)Messages.ClientChangeEquippedSkin, memoryStream.ToArray());
            }
        }

        public void SendRemoveEquippedSkin(int characterId)
        {
            Log.Info("Trying to unequip skin from character: " + characterId);

            using (MemoryStream memoryStream = new MemoryStream())
            {
                BinaryWriter writer = new BinaryWriter(memoryStream);

                writer.Write(characterId);

                SendBytes((byte)Messages.ClientRemoveEquippedSkin, memoryStream.ToArray());
            }
        }

        /// <summary>
        /// Android purchases send the store signature and JSON data first, then the common version,
        /// platform and account level fields.
        /// </summary>
        public void SendPurchaseAndroid(string signature, string jsonData, UserData userData)
        {
            using (MemoryStream memoryStream = new MemoryStream())
            {
                BinaryWriter writer = new BinaryWriter(memoryStream);

                writer.Write(signature);
                writer.Write(jsonData);
                writer.Write(userData.Version);
                writer.Write(userData.Platform);
                writer.Write(userData.Accountlevel);

                writer.Flush();

                Send((byte)Messages.ClientPurchaseAndroid, memoryStream);
            }
        }

        /// <summary>
        /// The iOS layout puts the product id after the common fields, unlike the other purchase
        /// requests.
        /// </summary>
        public void SendPurchaseIOS(string receipt, UserData userData, int productId)
        {
            using (MemoryStream memoryStream = new MemoryStream())
            {
                BinaryWriter writer = new BinaryWriter(memoryStream);

                writer.Write(receipt);
                writer.Write(userData.Version);
                writer.Write(userData.Platform);
                writer.Write(userData.Accountlevel);
                writer.Write(productId);

                writer.Flush();

                Send((byte)Messages.ClientPurchaseIOS, memoryStream);
            }
        }

        /// <summary>
        /// Unlike the Android and iOS requests, this layout includes the user id between the
        /// receipt and the common fields.
        /// </summary>
        public void SendPurchaseMetro(string receipt, UserData userData)
        {
            using (MemoryStream memoryStream = new MemoryStream())
            {
                BinaryWriter writer = new BinaryWriter(memoryStream);

                writer.Write(receipt);
                writer.Write(userData.UserId);
                writer.Write(userData.Version);
                writer.Write(userData.Platform);
                writer.Write(userData.Accountlevel);

                writer.Flush();

                Send((byte)Messages.ClientPurchaseMetro, memoryStream);
            }
        }

        /// <summary>
        /// Writes the store user id and purchase token, then the user id and the common fields.
        /// </summary>
        public void SendPurchaseAmazon(string storeUserId, string purchaseToken, UserData userData)
        {
            using (MemoryStream memoryStream = new MemoryStream())
            {
                BinaryWriter writer = new BinaryWriter(memoryStream);

                writer.Write(storeUserId);
                writer.Write(purchaseToken);
                writer.Write(userData.UserId);
                writer.Write(userData.Version);
                writer.Write(userData.Platform);
                writer.Write(userData.Accountlevel);

                writer.Flush();

                Send((byte)Messages.ClientPurchaseAmazon, memoryStream);
            }
        }

        /// <summary>
        /// CaldatoPurchase writes its own fields first; the common fields follow.
        /// </summary>
        public void SendPurchaseCaldato(CaldatoPurchase purchase, UserData userData)
        {
            using (MemoryStream memoryStream = new MemoryStream())
            {
                BinaryWriter writer = new BinaryWriter(memoryStream);

                purchase.WriteToStream(writer);
                writer.Write(userData.Version);
                writer.Write(userData.Platform);
                writer.Write(userData.Accountlevel);

                writer.Flush();

                Send((byte)Messages.ClientPurchaseCaldato, memoryStream);
            }
        }

        /// <summary>
        /// Consumes the purchase result once. It returns false both when no response has arrived
        /// and when the server rejected the purchase.
        /// </summary>
        public bool GetProcessPurchaseResult()
        {
            if (PurchaseResponseAvailable)
            {
                PurchaseResponseAvailable = false;
                return purchaseResponseSuccess;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// The server answers with ServerPurchaseProductResult, which reloads user info on success.
        /// </summary>
        public void SendPurchaseProduct(int productId, UserData userData)
        {
            Log.Info("Trying to buy product: " + productId);

            using (MemoryStream memoryStream = new MemoryStream())
            {
                BinaryWriter writer = new BinaryWriter(memoryStream);

                writer.Write(productId);
                writer.Write(userData.Version);
                writer.Write(userData.Platform);
                writer.Write(userData.Accountlevel);
                writer.Flush();

                SendBytes((byte)Messages.ClientPurchaseProduct, memoryStream.ToArray());
            }
        }

        public void SendUpdateRateInformation(int lastLevelRated, int lastVersionRated)
        {
            using (MemoryStream memoryStream = new MemoryStream())
            {
                BinaryWriter writer = new BinaryWriter(memoryStream);

                writer.Write(lastLevelRated);
                writer.Write(lastVersionRated);

                SendBytes((byte)Messages.ClientUpdateRateInformation, memoryStream.ToArray());
            }
        }

        /// <summary>
        /// The payload has no count prefix: the character id is followed by exactly
        /// MaxEquipableItems ids. A null list or one of any other length is dropped without
        /// sending.
        /// </summary>
        public void SendReorderEquipment(int characterId, List<int> equipmentIds)
        {
            Log.Info("Trying to change equipment list.");

            if (equipmentIds == null || equipmentIds.Count != EquipmentManager.MaxEquipableItems)
            {
                return;
            }

            using (MemoryStream memoryStream = new MemoryStream())
            {
                BinaryWriter writer = new BinaryWriter(memoryStream);

                writer.Write(characterId);

                foreach(int itemId in equipmentIds) 
                {
                    writer.Write(itemId);
                }

                SendBytes((byte)Messages.ClientReorderEquipment, memoryStream.ToArray());
            }
        }

        /// <summary>
        /// Writes the character, slot and new equipment id, then the common fields. The result
        /// handler reloads user info on success.
        /// </summary>
        public void SendChangeEquippedItem(int characterId, int slotNumber, int newEquipmentId, UserData userData)
        {
            Log.Info("Trying to change item: " + newEquipmentId);

            using (MemoryStream memoryStream = new MemoryStream())
            {
                BinaryWriter writer = new BinaryWriter(memoryStream);

                writer.Write(characterId);
                writer.Write(slotNumber);
                writer.Write(newEquipmentId);
                writer.Write(userData.Version);
                writer.Write(userData.Platform);
                writer.Write(userData.Accountlevel);
                writer.Flush();

                SendBytes((byte)Messages.ClientChangeEquippedItem, memoryStream.ToArray());
            }
        }
    }
}
