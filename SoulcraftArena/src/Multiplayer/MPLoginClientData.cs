using System;
using System.Net.Sockets;
using Delta.Utilities.Authentication;
using Delta.Utilities.Authentication.Authentication;
using Delta.Utilities.Helpers.Networking;
using SoulcraftArena.Authentication;

namespace SoulcraftArena.Multiplayer {
    /// <summary>
    /// A game server's connection to one client: the token a client sends carries its group
    /// (EncryptedMPUserIdTokenData), every other mode reads as for the login server.
    /// </summary>
    public class MPLoginClientData : LoginClientData {
        public MPLoginClientData(Socket socket, BaseAuthenticationData authenticationData, Byte setMaxNumOfMessageTypes)
            : base(socket, authenticationData, setMaxNumOfMessageTypes) {
        }

        public override BaseAuthenticationData CreateAuthenticationData(Byte authenticationMode) {
            if (authenticationMode == (Byte)AuthenticationMode.WelvofenToken) {
                return new EncryptedMPUserIdTokenData();
            }
            return base.CreateAuthenticationData(authenticationMode);
        }
    }
}
