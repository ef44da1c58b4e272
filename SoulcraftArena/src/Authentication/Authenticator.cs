using System;
using Delta.Utilities.Authentication;
using Delta.Utilities.Helpers.Networking;
using Delta.Utilities.Tracker;
using SoulcraftArena.Helpers;
using SoulcraftArena.Player;

namespace SoulcraftArena.Authentication
{
    using Authentication = Delta.Utilities.Authentication.Authentication;

    /// <summary>
    /// This class provides login and registration functions.
    /// </summary>
    internal class Authenticator
    {
        // Members
        private static Authenticator instance;
        private LoginData loginData;
        private GoogleClient client;
        private NetworkErrorData errorData;
        private DateTime tokenExpirationTime;

        // Properties
        internal static Authenticator Instance
        {
            get { return instance ?? (instance = new Authenticator()); }
        }

        /// <summary>
        /// Indicates whether the user is authenticated.
        /// </summary>
        public bool IsAuthenticated
        {
            get { return AuthenticationData != null; }
        }

        /// <summary>
        /// Indicates whether the authentication token is expired.
        /// </summary>
        public bool IsTokenExpired
        {
            // A negative remaining time means the token has expired. For example, an expiry 500 ms
            // in the past gives -500 and counts as expired. The constructor and SignOut set the
            // expiry to the current time, so the token counts as expired almost at once.
            get { return (tokenExpirationTime - DateTime.UtcNow).TotalMilliseconds < 0; }
        }

        /// <summary>
        /// Gets the contents of the last received authentication.
        /// </summary>
        public Authentication.EncryptedUserIdTokenData AuthenticationData { get; private set; }

        /// <summary>
        /// Gets the username of the last authenticated user.
        /// </summary>
        public string Username
        {
            get { return GetLoginData().Username; }
        }

        /// <summary>
        /// Gets or sets the last authenticated username.
        /// </summary>
        public string LastAuthenticatedUsername { get; set; }

        /// <summary>
        /// Gets the credentials persisted authentication mode of the user.
        /// </summary>
        public Authentication.AuthenticationMode AuthenticationMode
        {
            get { return GetLoginData().AuthenticationMode; }
        }

        /// <summary>
        /// Gets the error data from the last failed authentication attempt.
        /// </summary>
        public NetworkErrorData ErrorData
        {
            get { return errorData; }
        }

        /// <summary>
        /// Gets the user id from the last received authentication.
        /// </summary>
        public Int64 UserId
        {
            // -1 means that no authentication has been received.
            get { return AuthenticationData == null ? -1 : AuthenticationData.UserId; }
        }

        /// <summary>
        /// Gets the native user-id from Google Play (if available).
        /// </summary>
        public string NativeUserId { get; private set; }

        /// <summary>
        /// The constructor.
        /// </summary>
        private Authenticator()
        {
            loginData = null;
            // This stays empty until a Google Play sign-in or registration succeeds in connecting.
            NativeUserId = "";
            LastAuthenticatedUsername = "";
            client = new GoogleClient();
            errorData = new NetworkErrorData();
            tokenExpirationTime = DateTime.UtcNow;
        }

        /// <summary>
        /// Hashes the login credentials.
        /// </summary>
        /// <param name="email">The user email entered by the user.</param>
        /// <param name="password">The password entered by the user.</param>
        /// <returns>Returns the Sha512 hash from the email and password.</returns>
        private byte[] GetHashedCredentials(string email, string password)
        {
            if (string.IsNullOrEmpty(email) || string.IsNullOrEmpty(password))
                return null;

            // The hash covers the e-mail, the password and the realm. Changing any of them gives a
            // different hash, so stored credentials no longer match.
            return Encryption.Sha512Hash(email, password, LoginClient.Realm);
        }

        /// <summary>
        /// Gets the stored login data of the current user.
        /// </summary>
        /// <returns>Returns the login data of the current user.</returns>
        private LoginData GetLoginData()
        {
            // Stored login data is loaded once and cached. Later calls return the same object.
            if (loginData != null)
                return loginData;

            loginData = new LoginData();
            loginData.Load();
            return loginData;
        }

        /// <summary>
        /// Verifies if the login mode is appropriate and if the login data is OK.
        /// </summary>
        /// <param name="email">The email of the user attempting to login.</param>
        /// <param name="hashedPassword">The hashed password of the user.</param>
        /// <param name="mode">The attempted login mode.</param>
        /// <returns>Returns an empty string if the login attempts should be OK to send to the server, otherwise the error status text.</returns>
        private string VerifyLogin(string email, byte[] hashedPassword, Authentication.AuthenticationMode mode)
        {
            // These modes cannot be used for an explicit sign-in or registration.
            if ((mode == Authentication.AuthenticationMode.None) || (mode == Authentication.AuthenticationMode.Temporary) || (mode == Authentication.AuthenticationMode.Undefined) || (mode == Authentication.AuthenticationMode.SelfGenerated))
                return "status_code_invalid_authentication_mode";

            // Only UsernamePassword needs an e-mail and a password. Every other mode passes
            // without checks.
            if (mode != Authentication.AuthenticationMode.UsernamePassword)
                return "";

            if (string.IsNullOrEmpty(email))
                return "messagetext_enter_email";

            RegexHelper regex = new RegexHelper();
            if (!regex.IsValidEmail(email))
                return "messagetext_invalid_email";

            // GetHashedCredentials returns null when the password is empty, so an empty password
            // is reported here. An empty e-mail is caught earlier.
            if ((hashedPassword == null) || (hashedPassword.Length == 0))
                return "messagetext_enter_password";

            return "";
        }

        /// <summary>
        /// Registers a new user.
        /// </summary>
        /// <param name="email">The user email entered by the user.</param>
        /// <param name="password">The user password entered.</param>
        /// <param name="authenticationMode">The authentication mode that should be used to identify the user.</param>
        /// <returns>Returns an error status object.</returns>
        internal NetworkErrorData Register(string email, string password, Authentication.AuthenticationMode authenticationMode)
        {
            // A new error object is created on every call, so ErrorData shows only the latest
            // attempt. It starts as Success and changes only when a check fails.
            errorData = new NetworkErrorData();
            errorData.ClientType = ClientType.Android;
            errorData.StatusCode = (int)PlayerAuthenticationStatus.Success;

            byte[] hashedPassword = GetHashedCredentials(email, password);
            string verification = VerifyLogin(email, hashedPassword, authenticationMode);
            if (!string.IsNullOrEmpty(verification))
            {
                errorData.IsError = true;
                errorData.StatusText = verification;
                errorData.StatusCode = (int)PlayerAuthenticationStatus.Login_Failed_Because_Invalid_Input;
                return errorData;
            }

            // Connectivity is checked after input validation, so invalid input is reported even
            // when offline.
            if (!NetworkHelper.IsOnline())
            {
                errorData.IsError = true;
                errorData.StatusCode = (int)PlayerAuthenticationStatus.Offline;
                errorData.StatusText = "status_code_offline";
                return errorData;
            }

            BaseAuthenticationData data = null;
            switch (authenticationMode)
            {
                case Authentication.AuthenticationMode.UsernamePassword:
                    data = new Authentication.EncryptedUsernamePasswordData(email, hashedPassword);
                    break;
                case Authentication.AuthenticationMode.NativeLoginId:
                    errorData.ClientType = ClientType.GooglePlay;
                    if (client.MakeSureIsConnected())
                    {
                        data = new Authentication.EncryptedTokenData(client.Token);
                        NativeUserId = client.UserId;
                    }
                    else
                    {
                        errorData.IsError = true;
                        errorData.StatusText = "native_login_failed: Please make sure you have native login (Google Play) enabled and are logged in and online.";
                        // The Google Play client's own error code is used when it is zero or more.
                        // Otherwise the generic native-login failure code is used.
                        errorData.StatusCode = client.ErrorCode > -1 ? (byte)client.ErrorCode : (byte)(int)PlayerAuthenticationStatus.Native_Login_Failed;
                    }
                    break;
                case Authentication.AuthenticationMode.Smartphone:
                    errorData.ClientType = ClientType.Smartphone;
                    break;
            }

            // Data stays null when the native connection failed or the mode builds no request.
            // errorData already holds the status to return, and no server request is made.
            if (data == null)
                return errorData;

            // Registration does not authenticate, so the client gets mode 0 and empty
            // authentication data. The mode and data are sent with SendRegister instead.
            LoginClient loginClient = new LoginClient(0, new BaseAuthenticationData(), 16000);
            // The status returned from here on comes from the login client, not from the checks
            // above.
            errorData = loginClient.ErrorData;
            loginClient.SendRegister((byte)authenticationMode, data);

            if (loginClient.BlockUntilRegistered(16) && loginClient.RegisterResultAvailable)
                loginClient.GetRegisterResult();

            // The login client is disposed whether or not the registration result arrived.
            loginClient.Dispose();
            return errorData;
        }

        /// <summary>
        /// Signs in the user.
        /// </summary>
        /// <returns>Returns an error status object.</returns>
        internal NetworkErrorData SignIn()
        {
            LoginData data = GetLoginData();

            // The stored password is the Base64 text of the credential hash written on a
            // successful sign-in. It is empty after a native login, which leaves hashedPassword
            // null.
            string password = data.GetDecryptedCredentials();
            byte[] hashedPassword = null;
            if (password != "")
                hashedPassword = Convert.FromBase64String(password);

            // GetLoginData above has already set loginData.
            return SignIn(data.Username, hashedPassword, loginData.AuthenticationMode);
        }

        /// <summary>
        /// Signs in the user.
        /// </summary>
        /// <param name="email">The user-name of the user.</param>
        /// <param name="password">The user password</param>
        /// <param name="authenticationMode">The sign-in mode.</param>
        /// <returns>Returns an error status object.</returns>
        internal NetworkErrorData SignIn(string email, string password, Authentication.AuthenticationMode authenticationMode)
        {
            byte[] hashedPassword = GetHashedCredentials(email, password);
            return SignIn(email, hashedPassword, authenticationMode);
        }

        /// <summary>
        /// Signs in the user.
        /// </summary>
        /// <param name="email">The user-name of the user.</param>
        /// <param name="hashedPassword">The hashed user password</param>
        /// <param name="authenticationMode">The sign-in mode.</param>
        /// <returns>Returns an error status object.</returns>
        private NetworkErrorData SignIn(string email, byte[] hashedPassword, Authentication.AuthenticationMode authenticationMode)
        {
            errorData = new NetworkErrorData();
            errorData.ClientType = ClientType.Android;
            errorData.StatusCode = (int)PlayerAuthenticationStatus.Success;

            string verification = VerifyLogin(email, hashedPassword, authenticationMode);
            if (!string.IsNullOrEmpty(verification))
            {
                errorData.IsError = true;
                errorData.StatusText = verification;
                errorData.StatusCode = (int)PlayerAuthenticationStatus.Login_Failed_Because_Invalid_Input;
                return errorData;
            }

            if (!NetworkHelper.IsOnline())
            {
                errorData.IsError = true;
                errorData.StatusCode = (int)PlayerAuthenticationStatus.Offline;
                errorData.StatusText = "status_code_offline";
                return errorData;
            }

            BaseAuthenticationData data = null;
            switch (authenticationMode)
            {
                case Authentication.AuthenticationMode.UsernamePassword:
                    data = new Authentication.EncryptedUsernamePasswordData(email, hashedPassword);
                    break;
                case Authentication.AuthenticationMode.NativeLoginId:
                    errorData.ClientType = ClientType.GooglePlay;
                    if (client.MakeSureIsConnected())
                    {
                        data = new Authentication.EncryptedTokenData(client.Token);
                        NativeUserId = client.UserId;
                    }
                    else
                    {
                        errorData.IsError = true;
                        errorData.StatusText = "native_login_failed";
                        errorData.StatusCode = client.ErrorCode > -1 ? (byte)client.ErrorCode : (byte)(int)PlayerAuthenticationStatus.Native_Login_Failed;
                    }
                    break;
                case Authentication.AuthenticationMode.Smartphone:
                    errorData.ClientType = ClientType.Smartphone;
                    break;
            }

            if (data == null)
                return errorData;

            LoginClient loginClient = new LoginClient((byte)authenticationMode, data, 16000);
            errorData = loginClient.ErrorData;
            if (loginClient.BlockUntilAuthenticated(16) && loginClient.AuthenticationResultAvailable && loginClient.GetAuthenticationResult())
            {
                // These steps run only when the server confirmed the sign-in. The token and its
                // expiry are kept in memory, and the username and mode are saved for a later
                // sign-in.
                AuthenticationData = new Authentication.EncryptedUserIdTokenData(loginClient.CurrentTokenData.UserId, loginClient.CurrentTokenData.Token);
                tokenExpirationTime = loginClient.CurrentTokenData.ExpirationTime;
                loginData = GetLoginData();
                loginData.Username = email;
                loginData.AuthenticationMode = authenticationMode;
                LastAuthenticatedUsername = email;
                // Native login has no password, so the stored password is cleared instead of
                // encrypted.
                if (hashedPassword != null)
                    loginData.EncryptAndStoreCredentials(Convert.ToBase64String(hashedPassword));
                else
                    loginData.EncryptedPassword = "";
                loginData.Save();

                // The tracker id is updated before the event is sent, so the login event is
                // recorded under the new user.
                Tracker.UpdateId(AuthenticationData.UserId);
                Tracker.Instance.TrackEvent(15, 0, 0, 0, 0);
            }

            loginClient.Dispose();
            return errorData;
        }

        /// <summary>
        /// Refreshes the authentication token.
        /// If no authentication has been made, or the token has not expired, nothing happens.
        /// </summary>
        public void RefreshToken()
        {
            // The token is renewed by signing in again with the stored credentials. SignIn blocks
            // until the server answers.
            if (IsAuthenticated && IsTokenExpired)
                SignIn();
        }

        /// <summary>
        /// Signs the user out.
        /// </summary>
        internal void SignOut()
        {
            // Clearing AuthenticationData makes IsAuthenticated false and UserId -1. Resetting the
            // expiry makes the token count as expired.
            AuthenticationData = null;
            tokenExpirationTime = DateTime.UtcNow;

            // A blank LoginData is saved over the stored credentials only if they were loaded in
            // this session. Otherwise the stored credentials stay as they are.
            if (loginData != null)
            {
                loginData = new LoginData();
                loginData.Save();
            }

            if (client.IsConnected)
                client.Disconnect();
        }
    }
}
