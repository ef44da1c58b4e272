// Stand-in for the game's login server (LoginClient, port 5045): registers accounts by e-mail and password hash, signs
// them in with a token and checks tokens for the game servers.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using Delta.Utilities.Authentication;
using Delta.Utilities.Authentication.Authentication;
using Delta.Utilities.Helpers;
using Delta.Utilities.Helpers.Networking;

namespace Servers
{
	public class LoginPart : BaseServer
	{
		public const int Port = 5045;

		public LoginPart() : base(Port, 1, (byte)EnumHelper.GetCount<LoginMessages>(), IPAddress.Loopback)
		{
		}

		protected override ClientData CreateClientData(Socket clientSocket)
		{
			return new LoginClientData(clientSocket, null, numOfMessageTypes);
		}

		/// <summary>Anonymous clients may register; a sign-in (mode 2) or a token check (mode 3) is answered at once.</summary>
		protected override void OnCheckAuthenticationData(ClientData client, byte authenticationMode)
		{
			if (authenticationMode == (byte)AuthenticationMode.Anonymous)
			{
				client.IsAuthenticated = true;
				return;
			}

			var login = client.RemoteAuthenticationData as EncryptedUsernamePasswordData;
			var token = client.RemoteAuthenticationData as EncryptedUserIdTokenData;
			Account account = null;
			StatusCode status = StatusCode.InvalidAuthenticationMode;
			if (login != null)
			{
				status = Accounts.SignIn(login.Username, login.HashedPassword, out account);
			}
			else if (token != null)
			{
				status = Accounts.CheckToken(token.UserId, token.Token, out account);
			}
			Log.Info("Login part: mode " + authenticationMode + " for " + client.RemoteAuthenticationData + ": " + status);

			Reply(client, LoginMessages.ServerAuthenticationResult, writer =>
			{
				writer.Write(status == StatusCode.Ok);
				writer.Write((byte)status);
				writer.Write(authenticationMode);
				if (status == StatusCode.Ok && login != null)
				{
					// The token, encrypted with the key the client sent.
					var plain = new MemoryStream();
					var plainWriter = new BinaryWriter(plain);
					plainWriter.Write(account.UserId);
					plainWriter.Write(account.Token);
					plainWriter.Write(account.TokenExpiry.Ticks);
					using (TripleDES tripleDes = TripleDES.Create())
					{
						byte[] encrypted = tripleDes.CreateEncryptor(login.Key, login.InitializationVector).TransformFinalBlock(plain.ToArray(), 0, (int)plain.Length);
						writer.Write(encrypted.Length);
						writer.Write(encrypted);
					}
				}
			});
		}

		/// <summary>Registers an account (e-mail taken: UsernameAlreadyExists).</summary>
		protected override void OnMessageReceived(ClientData client, byte messageType, BinaryReader data)
		{
			if (messageType != (byte)LoginMessages.ClientRegister)
			{
				return;
			}

			var login = client.CreateAuthenticationData(data.ReadByte()) as EncryptedUsernamePasswordData;
			StatusCode status = StatusCode.InvalidAuthenticationMode;
			if (login != null)
			{
				login.Load(data);
				status = Accounts.Register(login.Username, login.HashedPassword) == null ? StatusCode.UsernameAlreadyExists : StatusCode.Ok;
			}
			Log.Info("Login part: register " + login + ": " + status);
			Reply(client, LoginMessages.ServerRegisterResult, writer =>
			{
				writer.Write(status == StatusCode.Ok);
				writer.Write((byte)status);
			});
		}

		private void Reply(ClientData client, LoginMessages messageType, Action<BinaryWriter> write)
		{
			using (var stream = new MemoryStream())
			{
				var writer = new BinaryWriter(stream);
				write(writer);
				writer.Flush();
				Send(client, (byte)messageType, stream);
			}
		}
	}
}
