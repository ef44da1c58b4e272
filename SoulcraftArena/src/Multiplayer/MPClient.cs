/*
 * Connects to the main game server and, depending on the matchmaking mode, also hosts or joins a
 * local TV-mode link that carries only event messages. The constructor connects first and clears
 * both TV-mode flags on the shared event manager. In FreeForAll it then starts a listening
 * MPServer, handed back through the out parameter; in TvMode it dials the host whose IPv4 address
 * arrives packed in an int. Main-server messages are routed by MessageReceivedDelegate to the
 * object or event manager, while the TV-mode link only stores events. SendEventsToTvModeServer
 * forwards event bytes over that link while its socket is connected.
 */
using Delta.UserInterface.UIScreenTransitions;
using Delta.Utilities.Authentication.Authentication;
using Delta.Utilities.Helpers;
using Delta.Utilities.Helpers.Networking;
using SoulcraftArena.Authentication;
using SoulcraftArena.Entities;
using SoulcraftArena.Entities.Units.Player;
using SoulcraftArena.Multiplayer.Events;
using System;
using System.Linq;
using System.Net.Sockets;
using SoulcraftArenaServerDatatypes;
using System.IO;

namespace SoulcraftArena.Multiplayer {
    public class MPClient : Client {

        private MPServer tvModeServer;
        private ClientData tvModeClient;

        /// <summary>
        /// The out server stays null unless mode is FreeForAll, and in TvMode a tvModeServerLocalIp
        /// of 0 skips the TV connection entirely.
        /// </summary>
        public MPClient(String serverAddress, Int32 serverPort, MatchmakingGameMode mode, int tvModeServerLocalIp, EncryptedMPUserIdTokenData authenticationData, out MPServer server)
            : base(serverAddress, serverPort, SoulcraftVersionInfo.SoulcraftVersion.ProtocolVersion, (Byte) AuthenticationMode.WelvofenToken, authenticationData, (Byte) EnumHelper.GetCount<MultiplayerMessage>(), 16000) {
            this.Connect();

            // Both flags are cleared before the mode checks, and only CreateTvModeServer or a
            // successful ConnectToTVModeServer sets one back to true.
            MultiplayerSystem.Instance.EventManager.TvModeClient = false;
            MultiplayerSystem.Instance.EventManager.TvModeServer = false;

            server = null;
            if (mode == MatchmakingGameMode.FreeForAll) {
                server = CreateTvModeServer();
            }
            else if (mode == MatchmakingGameMode.TvMode) {
                if (tvModeServerLocalIp != 0) {
                    ConnectToTVModeServer(authenticationData.UserId.ToString(), tvModeServerLocalIp);
                }
            }
        }

        private MPServer CreateTvModeServer() {
            Log.Info("CreateTvModeServer");
            MultiplayerSystem.Instance.EventManager.TvModeServer = true;

            tvModeServer = new MPServer(MPServer.DefaultTvModePort);
            return tvModeServer;
        }

        private void ConnectToTVModeServer(String userId, int tvModeServerLocalIp) {

            // The TV link sends the numeric user id as a plain username, which the host turns back
            // into a number with Int64.Parse in MPServer.OnCheckAuthenticationData.
            tvModeClient = new ClientData(null, new UsernameAuthenticationData(userId), (Byte)EnumHelper.GetCount<MultiplayerMessage>());

            byte[] ipBytes = BitConverter.GetBytes(tvModeServerLocalIp);
            string ipAdressString = String.Join(".", ipBytes.Select(n => n.ToString()));
            Log.Info("ConnectToTVModeServer trying to connect to " + ipAdressString);

            tvModeClient.Socket = SocketHelper.ConnectTcpSocket(ipAdressString, MPServer.DefaultTvModePort, 5333);

            // A failed connect leaves tvModeClient set but unconnected and TvModeClient false, so
            // SendEventsToTvModeServer then sends nothing.
            if (tvModeClient.Socket == null || !tvModeClient.Socket.Connected) {
                return;
            }

            tvModeClient.StartReceivingMessagesAndSendConnectMessage(ProtocolVersion, (Byte)AuthenticationMode.UsernameOnly);

            tvModeClient.MessageReceived = TvModeMessageReceivedDelegate;

            MultiplayerSystem.Instance.EventManager.TvModeClient = true;

            Log.Info("ConnectToTVModeServer successful");
        }


        public override void Connect() {
            base.Connect();

            // This is hooked after base.Connect so that main-server messages reach
            // MessageReceivedDelegate, and the constructor's call also runs this override.
            Connection.MessageReceived = MessageReceivedDelegate;
        }

        public void DisposeTVModeClient() {
            if (tvModeClient != null) {
                tvModeClient.Dispose();
            }
            // Nulling the field means a second call does nothing and later sends are skipped.
            tvModeClient = null;
        }

        protected override ClientData CreateClientData(BaseAuthenticationData authenticationData, Byte setMaxMessageTypes) {
            return new ClientData(null, authenticationData, setMaxMessageTypes);
        }

        public void MessageReceivedDelegate(ClientData client, Byte messageType, System.IO.BinaryReader data) {
            Int64 messageDataLength = data.BaseStream.Length;
            MultiplayerMessage multiplayerMessageType = (MultiplayerMessage)messageType;
            switch (multiplayerMessageType) {
                case MultiplayerMessage.ServerUpdateObjects: {
                        MultiplayerSystem.Instance.ObjectManager.StoreUpdateObjects(data);
                        break;
                    }
                case MultiplayerMessage.Event: {
                        MultiplayerSystem.Instance.EventManager.StoreEvents(client, data);
                        break;
                    }
                // Connect messages are accepted without action, while unknown types only log a
                // warning and leave the reader unread.
                case MultiplayerMessage.ClientConnect: {
                        break;
                    }
                default: {
                        Log.Warning("Invalid Message recieved: " + messageType);
                        break;
                    }
            }
        }

        public static Type[] TVModeAllowedEventTypes = new Type[] {
            };
        /// <summary>
        /// Only Event messages are processed on the TV link, and all other types are dropped
        /// without the warning the main-server handler logs.
        /// </summary>
        private void TvModeMessageReceivedDelegate(ClientData client, Byte messageType, System.IO.BinaryReader data) {
            switch (messageType) {
                case (Byte)MultiplayerMessage.Event: {
                        MultiplayerSystem.Instance.EventManager.StoreEvents(client, data);
                        break;
                    }
                default: {
                        break;
                    }
            }
        }

        /// <summary>
        /// The socket checks let callers invoke this in every mode. data.ToArray copies the whole
        /// stream regardless of its Position.
        /// </summary>
        public void SendEventsToTvModeServer(MemoryStream data) {
            if (tvModeClient != null && tvModeClient.Socket != null && tvModeClient.Socket.Connected) {
                SocketHelper.SendMessageBytes(tvModeClient.Socket, (Byte)MultiplayerMessage.Event, data.ToArray());
            }
        }
    }
}
