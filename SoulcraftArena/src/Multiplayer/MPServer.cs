/*
 * Accepts game clients over TCP, decides during the handshake whether each may join, then passes
 * their event messages to the shared event manager. OnCheckAuthenticationData first rejects
 * protocol mismatches with a WrongVersionEvent. It then either verifies a token by opening its own
 * LoginClient or, only while this process hosts TV mode, accepts a username-only peer whose name
 * is its numeric user id. Token-authenticated clients must then be approved by MultiplayerSystem's
 * UnkownPlayerJoined callback, run under a lock. Rejected clients are disposed, in most cases
 * after an event telling them why.
 */
using Delta.Utilities.Authentication;
using Delta.Utilities.Authentication.Authentication;
using Delta.Utilities.Helpers;
using Delta.Utilities.Helpers.Networking;
using SoulcraftArena.Database;
using SoulcraftArena.Entities;
using SoulcraftArena.Entities.Units.Player;
using SoulcraftArena.Multiplayer.Events;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Security.Cryptography;
using Delta.UserInterface;
using SoulcraftArenaServerDatatypes;
using Delta.UserInterface.UIScreenTransitions;

namespace SoulcraftArena.Multiplayer {
    public class MPServer : BaseServer {

        public Dictionary<ClientData, BasePlayer> ClientList { get; private set; }
        /// <summary>
        /// This lock serialises calls to the join callback, so clients that authenticate at the
        /// same time are admitted one after another.
        /// </summary>
        private Object newPlayerLock;

        /// <summary>
        /// MPClient uses this port both when hosting in FreeForAll and when dialling a host in
        /// TvMode.
        /// </summary>
        public const int DefaultTvModePort = 5100;

        public MPServer(int listenPort) : base(listenPort, SoulcraftVersionInfo.SoulcraftVersion.ProtocolVersion, (Byte) EnumHelper.GetCount<MultiplayerMessage>()) {
            this.ClientList = new Dictionary<ClientData, BasePlayer>();
            this.LingerTime = 0;

            this.newPlayerLock = new Object();
        }

        public void StartSession() {
        }

        protected override ClientData CreateClientData(Socket clientSocket) {
            // Each accepted socket is wrapped as MPLoginClientData with no authentication data set
            // yet.
            return new MPLoginClientData(clientSocket, null, this.numOfMessageTypes);
        }

        protected override void OnCheckAuthenticationData(ClientData client, Byte authenticationMode) {
            // On a version mismatch the peer is told the expected version before being disposed,
            // and no authentication is attempted.
            if (client.RemoteProtocolVersion != SoulcraftVersionInfo.SoulcraftVersion.ProtocolVersion) {
                Log.Info("Client has wrong version (" + client.RemoteProtocolVersion + "expected: "+ SoulcraftVersionInfo.SoulcraftVersion.ProtocolVersion +"), disconnecting!");
                List<BaseNetworkEvent> events = new List<BaseNetworkEvent>();
                events.Add(new WrongVersionEvent(SoulcraftVersionInfo.SoulcraftVersion.ProtocolVersion));
                MultiplayerSystem.Instance.SendEvents(client, events);
                client.Dispose();
                return;
            }

            long clientUserId = -1;

            if (authenticationMode == (Byte)AuthenticationMode.WelvofenToken) {
                EncryptedUserIdTokenData data = client.RemoteAuthenticationData as EncryptedUserIdTokenData;

                if (data != null) {
                    clientUserId = data.UserId;

                    // The token is checked again by a separate LoginClient built from the received
                    // user id and token, and this handler blocks until that check finishes.
                    LoginClient loginClient = new LoginClient(
                            (Byte)AuthenticationMode.WelvofenToken,
                            new EncryptedUserIdTokenData(data.UserId, data.Token),
                            16000);
                    
                    loginClient.BlockUntilAuthenticated(16);
                    loginClient.Dispose();

                    // A false result, whatever its cause, sends the login client's status code
                    // back to the peer and drops the connection.
                    if (loginClient.GetAuthenticationResult() == false) {
                        Log.Info("Client auth timed out on the server!");
                        SendAuthenticationFailedAndDisconnect(client, loginClient.ErrorData.StatusCode);
                        return;
                    }

                    Log.Info(LogCategory.Multiplayer, LogLevel.Control, "Client auth successful!");
                    // A successful token check falls through to the join approval below.
                    client.IsAuthenticated = true;


                } else {
                    Log.Info("Client auth failed, disconnecting!");
                    SendAuthenticationFailedAndDisconnect(client, (Byte) StatusCode.InvalidAuthenticationMode);
                    return;
                }
            } else if (MultiplayerSystem.Instance.EventManager.TvModeServer && authenticationMode == (Byte)AuthenticationMode.UsernameOnly) {
                UsernameAuthenticationData data = client.RemoteAuthenticationData as UsernameAuthenticationData;

                if (data != null) {
                    Log.Info("TV Mode Client connected: "+ data.Username);
                    client.IsAuthenticated = true;

                    // Int64.Parse throws on a non-numeric username such as "abc", so the peer must
                    // send its numeric user id, as MPClient.ConnectToTVModeServer does.
                    clientUserId = Int64.Parse(data.Username);
                    client.UserIdForTvMode = clientUserId;
                    // TV-mode peers return here and never pass through the join callback.
                    return;
                }

            } else {
                Log.Info("Client auth null, disconnecting!");
                SendAuthenticationFailedAndDisconnect(client, (Byte)StatusCode.InvalidAuthenticationMode);
                return;
            }

            lock (newPlayerLock) {
                // A missing callback counts as a refusal, just like one returning false.
                if (MultiplayerSystem.Instance.UnkownPlayerJoined != null &&
                    MultiplayerSystem.Instance.UnkownPlayerJoined(client)) {
                } else {
                    Log.Info(client.RemoteAuthenticationData + " was not allowed to join the game");
                    client.Dispose();
                }
            }
        }

        /// <summary>
        /// The failure event is sent before Dispose so the peer can learn why it was dropped.
        /// </summary>
        private void SendAuthenticationFailedAndDisconnect(ClientData client, Byte statusCode) {
            List <BaseNetworkEvent> events = new List<BaseNetworkEvent>();
            events.Add(new AuthenticationFailedEvent(statusCode));
            MultiplayerSystem.Instance.SendEvents(client, events);
            client.Dispose();
        }

        protected override void OnClientDisconnected(ClientData client) {
        }

        protected override void OnMessageReceived(ClientData client, Byte messageType, BinaryReader data) {
            switch ((MultiplayerMessage) messageType) {
                // Clients may send only Event messages here, and any other type is logged and
                // ignored.
                case MultiplayerMessage.Event: {
                        MultiplayerSystem.Instance.EventManager.StoreEvents(client, data);
                        break;
                    }
                default: {
                        Log.Warning("Invalid Message recieved: " + messageType);
                        break;
                    }
            }
        }

    }
}
