/*
 * ClientData variant that creates an empty authentication data object of the right type for an
 * incoming mode byte, ready to be loaded.
 */
using System.Net.Sockets;
using Delta.Utilities.Authentication.Authentication;
using Delta.Utilities.Helpers.Networking;


namespace Delta.Utilities.Authentication
{
    public class LoginClientData : ClientData
    {
        public LoginClientData(Socket socket, BaseAuthenticationData authenticationData, byte setMaxNumOfMessageTypes)
			: base(socket, authenticationData, setMaxNumOfMessageTypes)
		{
		}

        /// <summary>
        /// The base factory wins when it returns an object. Otherwise Welvofen maps to the username
        /// and password data, WelvofenToken and ServerToServerSecret to the user id token data,
        /// UsernameOnly to UsernameAuthenticationData, and every other value, such as GoogleToken,
        /// to EncryptedTokenData.
        /// </summary>
        public override BaseAuthenticationData CreateAuthenticationData(byte authenticationMode)
        {
            var data = base.CreateAuthenticationData(authenticationMode);

            if(data != null)
            {
                return data;
            }

            switch ((AuthenticationMode)authenticationMode)
            {
                case AuthenticationMode.Welvofen:
                    return new EncryptedUsernamePasswordData();

                case AuthenticationMode.WelvofenToken:
                    return new EncryptedUserIdTokenData();

				case AuthenticationMode.ServerToServerSecret:
					return new EncryptedUserIdTokenData();

                case AuthenticationMode.UsernameOnly:
                    return new UsernameAuthenticationData();

                // Default: token
                default:
                    return new EncryptedTokenData();
            }
        }
    }
}
