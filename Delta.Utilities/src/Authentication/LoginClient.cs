using System;
using System.IO;
using System.Net.Sockets;
using System.Threading;

using Delta.Utilities.Authentication.Authentication;
using Delta.Utilities.Helpers.Networking;
using Delta.Utilities.Helpers;


namespace Delta.Utilities.Authentication
{
    public class LoginClient : Client
    {
        public static readonly string Realm = "WelvoFen";

        public static readonly string LoginServerAddress = Environment.GetEnvironmentVariable("DELTA_LOGIN_SERVER") ?? "127.0.0.1";

	    public SymmetricEncryptedUserIdTokenData CurrentTokenData;

		public bool AuthenticationResultAvailable { get; private set; }

		public bool RegisterResultAvailable { get; private set; }

		/// <summary>
		/// Calls Connect last, so the handler is attached and CurrentTokenData cleared before the
		/// constructor returns.
		/// </summary>
		public LoginClient(byte authenticationMode, BaseAuthenticationData authenticationData, int timeoutMs)
			: base(LoginServerAddress, 5045, 1, authenticationMode, authenticationData, (byte)EnumHelper.GetCount<LoginMessages>(), timeoutMs)
		{
            ErrorData.ClientType = ClientType.Login;
			CurrentTokenData = null;

		    Connect();
		}

        public override void Connect()
        {
            base.Connect();

            CurrentTokenData = null;

            // Set after base.Connect so each reconnect attaches the handler to the current
            // Connection and drops the previous token.
            Connection.MessageReceived = OnMessageReceived;
        }

		/// <summary>
		/// Polls every millisecond until OnMessageReceived sets the flag or the time runs out; it
		/// returns whether a reply arrived, not whether login succeeded, so call
		/// GetAuthenticationResult afterwards. On timeout ErrorData reports OperationTimeout.
		/// </summary>
		public bool BlockUntilAuthenticated(float timeoutSeconds)
		{
			var startTime = DateTime.UtcNow;
			while (!AuthenticationResultAvailable && (DateTime.UtcNow - startTime).TotalSeconds < timeoutSeconds)
			{
                Thread.Sleep(1);
			}
			
			if (!AuthenticationResultAvailable)
			{
				ErrorData.IsError = true;
				ErrorData.StatusCode = (byte)StatusCode.OperationTimeout;
			}

			return AuthenticationResultAvailable;
		}

		/// <summary>
		/// Same polling for the register reply; read the outcome with GetRegisterResult.
		/// </summary>
		public bool BlockUntilRegistered(float timeoutSeconds)
		{
			var startTime = DateTime.UtcNow;
			while (!RegisterResultAvailable && (DateTime.UtcNow - startTime).TotalSeconds < timeoutSeconds)
			{
                Thread.Sleep(1);
			}
			
			if (!RegisterResultAvailable)
			{
				ErrorData.IsError = true;
				ErrorData.StatusCode = (byte)StatusCode.OperationTimeout;
			}

			return RegisterResultAvailable;
		}

		bool authenticationSuccess;
		bool registerSuccess;

		public void OnMessageReceived(ClientData client, byte messageType, BinaryReader data)
		{
			LoginMessages type = (LoginMessages)messageType;

			switch (type)
			{
			case LoginMessages.ServerAuthenticationResult:
				{
                        // Reply layout is success flag, status byte, mode byte, then for a
                        // successful Welvofen, GoogleToken or FacebookToken login a
                        // length-prefixed Triple DES block; reads must keep this order.
                        authenticationSuccess = data.ReadBoolean();
                        ErrorData.Command = (byte)LoginMessages.ServerAuthenticationResult;
                        ErrorData.IsError = !authenticationSuccess;
                        ErrorData.StatusCode = data.ReadByte();
                        var authenticateByte = data.ReadByte();
					// Keep our stuff
					if (authenticationSuccess)
					{
							
						// FacebookToken shares value 5 with SteamSessionTicket, so a Steam reply
						// takes this path too.
						if(authenticateByte == (byte)AuthenticationMode.Welvofen || authenticateByte == (byte)AuthenticationMode.GoogleToken
							|| authenticateByte == (byte)AuthenticationMode.FacebookToken)
						{
							byte[] key = null;
							byte[] initializationVector = null;

							if(authenticateByte == (byte)AuthenticationMode.Welvofen)
							{
								// Expects the connecting data to be EncryptedUsernamePasswordData
								// for Welvofen and EncryptedTokenData for the token modes; the
								// as-cast gives null for any other type.
								var usernamePasswordData = (client.AuthenticationData as EncryptedUsernamePasswordData);
								key = usernamePasswordData.Key;
								initializationVector = usernamePasswordData.InitializationVector;
							}
							else
							{
								var usernamePasswordData = (client.AuthenticationData as EncryptedTokenData);
								key = usernamePasswordData.Key;
								initializationVector = usernamePasswordData.InitializationVector;
							}

							CurrentTokenData = new SymmetricEncryptedUserIdTokenData();
							CurrentTokenData.Load(data, new SymmetricKey(key, initializationVector));
						}
					}

					// Set last, after CurrentTokenData is filled, because BlockUntilAuthenticated
					// stops waiting as soon as it sees this flag.
					AuthenticationResultAvailable = true;
				}

				break;

			case LoginMessages.ServerRegisterResult:
				{
						// The register reply carries only a success flag and a status byte;
						// ErrorData.Command was already set by SendRegister.
						registerSuccess = data.ReadBoolean();
                        ErrorData.IsError = !registerSuccess;
                        ErrorData.StatusCode = data.ReadByte();
					RegisterResultAvailable = true;
				}
				break;

			default:
				{
					Log.Warning("Invalid Message received: " + messageType);
				}
				break;
			}
		}

		/// <summary>
		/// Payload is the mode byte followed by the data's own Save output, so encrypted data types
		/// run RSA encryption here.
		/// </summary>
		public void SendRegister(byte authenticationMode, BaseAuthenticationData authenticationData)
		{
                ErrorData.Command = (byte)LoginMessages.ClientRegister;
			
			using (var innerStream = new MemoryStream())
			{
				var innerWriter = new BinaryWriter(innerStream);
				innerWriter.Write(authenticationMode);
				authenticationData.Save(innerWriter);
				innerWriter.Flush();

				Send((byte)LoginMessages.ClientRegister, innerStream);
			}
		}

		/// <summary>
		/// Consumes the result: returns false both when no reply has arrived and when login failed,
		/// and clears the flag so a later wait needs a new reply.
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
		/// Same consume-and-clear rule as GetAuthenticationResult, for the register reply.
		/// </summary>
		public bool GetRegisterResult()
		{
			if (!RegisterResultAvailable)
			{
				return false;
			}

			RegisterResultAvailable = false;

			return registerSuccess;
		}
    }
}
