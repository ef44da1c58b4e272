// Stand-in for the game's friend server (FriendClient, port 5044): checks the login token, asks for a nickname on the
// first sign-in (UserInfoRequired), sends the friend list with the own entry, adds friends by id or nickname and
// removes them. An account added one way is a friend request; added both ways, a friend.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Delta.Utilities.Authentication;
using Delta.Utilities.Authentication.Authentication;
using Delta.Utilities.Friends;
using Delta.Utilities.Helpers;
using Delta.Utilities.Helpers.Networking;

namespace Servers
{
	public class FriendPart : BaseServer
	{
		public const int Port = 5044;

		/// <summary>Guards the accounts' friend fields, which the connection threads change.</summary>
		private static readonly object friendLock = new object();

		public FriendPart() : base(Port, 1, (byte)EnumHelper.GetCount<FriendMessages>(), IPAddress.Loopback)
		{
		}

		protected override ClientData CreateClientData(Socket clientSocket)
		{
			return new LoginClientData(clientSocket, null, numOfMessageTypes);
		}

		/// <summary>A valid token is accepted; an account without a nickname gets UserInfoRequired (still ok) until it sets one.</summary>
		protected override void OnCheckAuthenticationData(ClientData client, byte authenticationMode)
		{
			var token = client.RemoteAuthenticationData as EncryptedUserIdTokenData;
			Account account = null;
			StatusCode status = token == null ? StatusCode.InvalidAuthenticationMode : Accounts.CheckToken(token.UserId, token.Token, out account);
			if (status == StatusCode.Ok && account.DisplayName == "")
			{
				status = StatusCode.UserInfoRequired;
			}
			client.IsAuthenticated = status == StatusCode.Ok || status == StatusCode.UserInfoRequired;
			Log.Info("Friend part: sign-in of " + (token == null ? "?" : token.UserId.ToString()) + ": " + status);
			Reply(client, FriendMessages.AuthenticationResult, client.IsAuthenticated, status, null);
		}

		protected override void OnMessageReceived(ClientData client, byte messageType, BinaryReader data)
		{
			long userId = ((EncryptedUserIdTokenData)client.RemoteAuthenticationData).UserId;
			Account own = Accounts.Find(account => account.UserId == userId);
			lock (friendLock)
			{
				switch ((FriendMessages)messageType)
				{
				case FriendMessages.GetFriends:
					var listed = new List<Account> { own };
					foreach (long id in own.FriendIds)
					{
						listed.Add(Accounts.Find(account => account.UserId == id));
					}
					Account asking;
					while ((asking = Accounts.Find(account => account.FriendIds.Contains(userId) && !listed.Contains(account))) != null)
					{
						listed.Add(asking);
					}
					Reply(client, FriendMessages.GetFriendsResult, true, StatusCode.Ok, writer =>
					{
						writer.Write(listed.Count);
						listed.ForEach(account => WriteFriend(writer, own, account));
					});
					break;

				case FriendMessages.AddFriend:
					long friendId = data.ReadInt64();
					AddFriend(client, own, FriendMessages.AddFriendResult, Accounts.Find(account => account.UserId == friendId));
					break;

				case FriendMessages.AddFriendByName:
					string name = data.ReadString();
					AddFriend(client, own, FriendMessages.AddFriendByNameResult, Accounts.Find(account => account.DisplayName != "" && account.DisplayName == name));
					break;

				case FriendMessages.RemoveFriend:
					long removedId = data.ReadInt64();
					Account removed = Accounts.Find(account => account.UserId == removedId);
					bool wasListed = removed != null && (own.FriendIds.Remove(removedId) | removed.FriendIds.Remove(userId));
					Log.Info("Friend part: " + userId + " removes " + removedId + ": " + wasListed);
					Reply(client, FriendMessages.RemoveFriendResult, wasListed, wasListed ? StatusCode.Ok : StatusCode.UsernamePasswordWrong,
						writer => writer.Write(removedId));
					break;

				case FriendMessages.UpdateUserInfo:
					string nickname = data.ReadString();
					bool taken = Accounts.Find(account => account != own && account.DisplayName == nickname) != null;
					if (!taken)
					{
						own.DisplayName = nickname;
						own.PictureType = (PictureType)data.ReadByte();
						own.PictureData = data.ReadString();
					}
					Log.Info("Friend part: " + userId + " takes the name " + nickname + ": " + (taken ? "taken" : "done"));
					Reply(client, FriendMessages.UpdateUserInfoResult, !taken, taken ? StatusCode.UsernameAlreadyExists : StatusCode.Ok, null);
					break;
				}
			}
		}

		/// <summary>Adds the account to the own friends (unknown or oneself: UsernamePasswordWrong) and answers with its entry.</summary>
		private void AddFriend(ClientData client, Account own, FriendMessages answer, Account added)
		{
			bool found = added != null && added != own;
			if (found)
			{
				own.FriendIds.Add(added.UserId);
			}
			Log.Info("Friend part: " + own.UserId + " adds " + (found ? added.UserId.ToString() : "nobody"));
			Reply(client, answer, found, found ? StatusCode.Ok : StatusCode.UsernamePasswordWrong, writer => WriteFriend(writer, own, added));
		}

		/// <summary>A friend list entry as the own account sees the other one.</summary>
		private static void WriteFriend(BinaryWriter writer, Account own, Account other)
		{
			bool added = own.FriendIds.Contains(other.UserId);
			bool addedBack = other.FriendIds.Contains(own.UserId);
			writer.Write(other.UserId);
			writer.Write(other.DisplayName);
			writer.Write((byte)(other == own ? FriendState.Self : added && addedBack ? FriendState.Friend :
				added ? FriendState.FriendRequestSent : FriendState.FriendRequestReceived));
			writer.Write((byte)other.PictureType);
			writer.Write(other.PictureData);
		}

		/// <summary>Every answer starts with the success flag and the status; the data follows only on success.</summary>
		private void Reply(ClientData client, FriendMessages messageType, bool success, StatusCode status, Action<BinaryWriter> write)
		{
			using (var stream = new MemoryStream())
			{
				var writer = new BinaryWriter(stream);
				writer.Write(success);
				writer.Write((byte)status);
				if (success && write != null)
				{
					write(writer);
				}
				writer.Flush();
				Send(client, (byte)messageType, stream);
			}
		}
	}
}
