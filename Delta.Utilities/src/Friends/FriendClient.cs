/*
 * Talks to the friend server over the base Client connection, and Connect is called in the
 * constructor. Each Send method clears the matching result flag and sends a request.
 * OnMessageReceived is hooked in before connecting; it reads each answer's status into ErrorData,
 * updates the locked friend list for list, add and remove answers, and sets the flag again.
 * Callers either poll the flags and consume them through the Get methods, or wait with the
 * BlockUntil methods.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Delta.Utilities.Authentication;
using Delta.Utilities.Authentication.Authentication;
using Delta.Utilities.Helpers;
using Delta.Utilities.Helpers.Networking;

namespace Delta.Utilities.Friends
{
	/// <summary>Client of the friend server: logs in with the login token, then gets the friend list, adds and removes friends and sets the own name and picture. Every answer starts with a success flag and a status code (kept in ErrorData with the answer's id as Command).</summary>
	public class FriendClient : Client
	{
		#region Fields
		/// <summary>
		/// Static and read in the constructor's base call, so changing the address or port only
		/// affects clients constructed afterwards. The environment variable, when set, replaces the
		/// built-in address.
		/// </summary>
		public static string FriendServerAddress = Environment.GetEnvironmentVariable("DELTA_FRIEND_SERVER") ?? "127.0.0.1";
		public static int FriendServerPort = 5044;

		/// <summary>
		/// Shared between the message handler and GetFriendsResult; every access takes a lock on
		/// the list itself.
		/// </summary>
		private readonly List<Friend> friends = new List<Friend>();
		private bool authenticationSuccess;
		private bool addFriendSuccess;
		private bool removeFriendSuccess;
		private bool updateUserInfoSuccess;
		private bool updateUserInfoResultAvailable;
		#endregion

		#region Properties
		public bool AuthenticationResultAvailable { get; private set; }
		public bool GetFriendsResultAvailable { get; private set; }
		public bool FriendAddedResultAvailable { get; private set; }
		public bool FriendRemovedResultAvailable { get; private set; }

		private bool IsConnected
		{
			get
			{
				return Connection.Socket != null && Connection.Socket.Connected;
			}
		}
		#endregion

		#region Constructor
		public FriendClient(EncryptedUserIdTokenData token, int timeoutMs)
			: base(FriendServerAddress, FriendServerPort, 1, (byte)AuthenticationMode.WelvofenToken, token, (byte)EnumHelper.GetCount<FriendMessages>(), timeoutMs)
		{
			Connect();
		}
		#endregion

		#region Methods
		/// <summary>The handler is set before connecting, so no early answer is missed.</summary>
		protected override ClientData CreateClientData(BaseAuthenticationData setAuthenticationData, byte setMaxMessageTypes)
		{
			var connection = base.CreateClientData(setAuthenticationData, setMaxMessageTypes);
			connection.MessageReceived = OnMessageReceived;
			return connection;
		}

		public bool BlockUntilAuthenticated(float timeoutSeconds)
		{
			return BlockUntil(() => AuthenticationResultAvailable, timeoutSeconds);
		}

		public bool BlockUntilUpdateUserInfoResult(float timeoutSeconds)
		{
			return BlockUntil(() => updateUserInfoResultAvailable, timeoutSeconds);
		}

		/// <summary>Waits for a result; stops early when the connection is lost (ErrorData says Offline) and reports OperationTimeout after the timeout.</summary>
		private bool BlockUntil(Func<bool> resultAvailable, float timeoutSeconds)
		{
			var startTime = DateTime.UtcNow;
			// Polls about once a millisecond. It stops as soon as the answer is in, the connection
			// drops or the timeout passes.
			while (!resultAvailable() && IsConnected && (DateTime.UtcNow - startTime).TotalSeconds < timeoutSeconds)
			{
				Thread.Sleep(1);
			}

			// When no answer came and the connection is still up, the wait timed out. When the
			// connection is lost, Offline is recorded unless an error is already recorded, which
			// is then kept. E.g. a timeout of 2 on a connected but silent server sets
			// OperationTimeout after about 2 seconds and returns false.
			if (!resultAvailable() && (IsConnected || !ErrorData.IsError))
			{
				ErrorData.IsError = true;
				ErrorData.StatusCode = (byte)(IsConnected ? StatusCode.OperationTimeout : StatusCode.Offline);
			}
			// The flag is checked again, so an answer that lands between the loop and this line
			// still counts.
			return resultAvailable();
		}

		private void OnMessageReceived(ClientData client, byte messageType, BinaryReader data)
		{
			switch ((FriendMessages)messageType)
			{
			case FriendMessages.AuthenticationResult:
				authenticationSuccess = ReadStatus(messageType, data);
				AuthenticationResultAvailable = true;
				break;

			case FriendMessages.GetFriendsResult:
				// The list is replaced only on success; a failed answer keeps the old list but
				// still sets the flag.
				if (ReadStatus(messageType, data))
				{
					lock (friends)
					{
						friends.Clear();
						// A count of zero or less leaves the list empty.
						for (int count = data.ReadInt32(); count > 0; count--)
						{
							friends.Add(Friend.Read(data));
						}
					}
				}
				GetFriendsResultAvailable = true;
				break;

			case FriendMessages.AddFriendResult:
			case FriendMessages.AddFriendByNameResult:
				addFriendSuccess = ReadStatus(messageType, data);
				if (addFriendSuccess)
				{
					var friend = Friend.Read(data);
					lock (friends)
					{
						// Removing every entry with the same id first keeps one entry per user. A
						// friend sent again, e.g. with a new state, replaces the old entry and
						// moves to the end of the list.
						friends.RemoveAll(entry => entry.UserId == friend.UserId);
						friends.Add(friend);
					}
				}
				FriendAddedResultAvailable = true;
				break;

			case FriendMessages.RemoveFriendResult:
				removeFriendSuccess = ReadStatus(messageType, data);
				if (removeFriendSuccess)
				{
					long userId = data.ReadInt64();
					lock (friends)
					{
						friends.RemoveAll(entry => entry.UserId == userId);
					}
				}
				FriendRemovedResultAvailable = true;
				break;

			case FriendMessages.UpdateUserInfoResult:
				updateUserInfoSuccess = ReadStatus(messageType, data);
				updateUserInfoResultAvailable = true;
				break;

			default:
				// An unknown id sets no flag, so a BlockUntil call that is waiting keeps waiting.
				Log.Warning("Invalid Message received: " + messageType);
				break;
			}
		}

		/// <summary>Reads the success flag and status code every answer starts with into ErrorData.</summary>
		private bool ReadStatus(byte messageType, BinaryReader data)
		{
			// On the wire the bool comes first, then the status byte. ErrorData.Command becomes
			// the answer's id, not the request's.
			bool success = data.ReadBoolean();
			ErrorData.StatusCode = data.ReadByte();
			ErrorData.IsError = !success;
			ErrorData.Command = messageType;
			return success;
		}

		private void Send(FriendMessages messageType, Action<BinaryWriter> writeData)
		{
			ErrorData.Command = (byte)messageType;
			using (var stream = new MemoryStream())
			{
				var writer = new BinaryWriter(stream);
				if (writeData != null)
				{
					writeData(writer);
				}
				writer.Flush();
				Send((byte)messageType, stream);
			}
		}

		public void SendGetFriends()
		{
			// Cleared before sending, so an earlier answer that was never read is not taken for
			// this one.
			GetFriendsResultAvailable = false;
			Send(FriendMessages.GetFriends, null);
		}

		public void SendAddFriend(long userId)
		{
			FriendAddedResultAvailable = false;
			Send(FriendMessages.AddFriend, writer => writer.Write(userId));
		}

		public void SendAddFriendByName(string name)
		{
			FriendAddedResultAvailable = false;
			Send(FriendMessages.AddFriendByName, writer => writer.Write(name));
		}

		public void SendRemoveFriend(long userId)
		{
			FriendRemovedResultAvailable = false;
			Send(FriendMessages.RemoveFriend, writer => writer.Write(userId));
		}

		/// <summary>Sets the player's own name and profile picture.</summary>
		public void SendUpdateUserInfo(string name, ProfilePictureData pictureData)
		{
			updateUserInfoResultAvailable = false;
			Send(FriendMessages.UpdateUserInfo, writer =>
			{
				writer.Write(name);
				pictureData.Save(writer);
			});
		}

		public bool GetAuthenticationResult()
		{
			if (!AuthenticationResultAvailable)
			{
				return false;
			}

			// Reading consumes the result. A false return means either failure or no answer yet,
			// so check AuthenticationResultAvailable or ErrorData first to tell them apart.
			AuthenticationResultAvailable = false;
			return authenticationSuccess;
		}

		/// <summary>The friend list as the answers so far left it (including the own entry).</summary>
		public List<Friend> GetFriendsResult()
		{
			// Clears the flag even when no answer has arrived. Returns a new list holding the same
			// Friend objects, which the caller can iterate without the lock.
			GetFriendsResultAvailable = false;
			lock (friends)
			{
				return new List<Friend>(friends);
			}
		}

		public bool GetAddFriendResult()
		{
			if (!FriendAddedResultAvailable)
			{
				return false;
			}

			FriendAddedResultAvailable = false;
			return addFriendSuccess;
		}

		public bool GetRemoveFriendResult()
		{
			if (!FriendRemovedResultAvailable)
			{
				return false;
			}

			FriendRemovedResultAvailable = false;
			return removeFriendSuccess;
		}

		public bool GetUpdateUserInfoResult()
		{
			if (!updateUserInfoResultAvailable)
			{
				return false;
			}

			updateUserInfoResultAvailable = false;
			return updateUserInfoSuccess;
		}
		#endregion
	}
}
