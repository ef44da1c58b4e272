/*
 * Tests FriendClient's wire format against a loopback TcpListener that plays the friend server on
 * a background task. A frame is a message-type byte, an Int32 payload length and the payload;
 * every answer payload starts with a success flag and one more byte. StartServer repoints
 * FriendClient's static address and port, so it must run before the client is built. One test
 * walks through connect, friend list, add by id and add by name; the other checks what ErrorData
 * reports when the server drops the connection or never answers.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using Delta.Utilities.Authentication;
using Delta.Utilities.Authentication.Authentication;
using Delta.Utilities.Friends;
using Xunit;

public class FriendsTests
{
	#region Loopback friend server
	/// <summary>The login token; written plainly here, as the loopback server cannot decrypt.</summary>
	private class PlainToken : EncryptedUserIdTokenData
	{
		/// <summary>
		/// Save writes only UserId, so the server reads id 7 right after the mode byte; the token
		/// bytes never go out.
		/// </summary>
		public PlainToken()
			: base(7, new byte[32])
		{
		}

		public override void Save(BinaryWriter writer)
		{
			writer.Write(UserId);
		}
	}

	private static TcpListener StartServer()
	{
		// Port 0 lets the system pick a free port, which is then read back from LocalEndpoint.
		var listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		FriendClient.FriendServerAddress = "127.0.0.1";
		FriendClient.FriendServerPort = ((IPEndPoint)listener.LocalEndpoint).Port;
		return listener;
	}

	/// <summary>
	/// Asserts the type byte, then reads exactly the announced Int32 length into a reader of its
	/// own. A payload check therefore cannot run into the next frame.
	/// </summary>
	private static BinaryReader Receive(BinaryReader stream, FriendMessages expected)
	{
		Assert.Equal((byte)expected, stream.ReadByte());
		return new BinaryReader(new MemoryStream(stream.ReadBytes(stream.ReadInt32())));
	}

	/// <summary>
	/// Builds the payload first, because its length must be known before the frame header is
	/// written: success flag, a zero byte, then the message data.
	/// </summary>
	private static void Answer(Stream stream, FriendMessages messageType, bool success, Action<BinaryWriter> writeData)
	{
		var payload = new MemoryStream();
		var writer = new BinaryWriter(payload);
		writer.Write(success);
		writer.Write((byte)0);
		writeData?.Invoke(writer);
		var frame = new BinaryWriter(stream);
		frame.Write((byte)messageType);
		frame.Write((int)payload.Length);
		frame.Write(payload.ToArray());
	}

	/// <summary>
	/// Writes one friend record: id, name, state byte, picture type byte and picture data string.
	/// "fb" + id makes the picture data checkable later.
	/// </summary>
	private static void WriteFriend(BinaryWriter writer, long userId, string name, FriendState state)
	{
		writer.Write(userId);
		writer.Write(name);
		writer.Write((byte)state);
		writer.Write((byte)PictureType.Facebook);
		writer.Write("fb" + userId);
	}
	#endregion

	[Fact]
	public void RequestsGoOutFramedAndAnswersUpdateFriendList()
	{
		var listener = StartServer();
		var server = Task.Run(() =>
		{
			using (var stream = listener.AcceptTcpClient().GetStream())
			{
				var reader = new BinaryReader(stream);
				var connect = Receive(reader, FriendMessages.Connect);
				// The Connect payload is Int32 1, the authentication mode byte, then the token's
				// Save output.
				Assert.Equal(1, connect.ReadInt32());
				Assert.Equal((byte)AuthenticationMode.WelvofenToken, connect.ReadByte());
				Assert.Equal(7, connect.ReadInt64());
				Answer(stream, FriendMessages.AuthenticationResult, true, null);

				// GetFriends carries an empty payload.
				Assert.Equal(0, Receive(reader, FriendMessages.GetFriends).BaseStream.Length);
				Answer(stream, FriendMessages.GetFriendsResult, true, writer =>
				{
					// Two records are sent. The Self record becomes manager.OwnInfo, so
					// Assert.Single below finds only Ann in Friends.
					writer.Write(2);
					WriteFriend(writer, 7, "Me", FriendState.Self);
					WriteFriend(writer, 42, "Ann", FriendState.FriendRequestReceived);
				});

				Assert.Equal(42, Receive(reader, FriendMessages.AddFriend).ReadInt64());
				Answer(stream, FriendMessages.AddFriendResult, true, writer => WriteFriend(writer, 42, "Ann", FriendState.Friend));

				Assert.Equal("Bob", Receive(reader, FriendMessages.AddFriendByName).ReadString());
				Answer(stream, FriendMessages.AddFriendByNameResult, false, null);
			}
		});

		using (var client = new FriendClient(new PlainToken(), 2000))
		{
			Assert.True(client.BlockUntilAuthenticated(5));
			Assert.True(client.GetAuthenticationResult());

			var manager = new FriendManager();
			client.SendGetFriends();
			Assert.True(SpinWait.SpinUntil(() => client.GetFriendsResultAvailable, 5000));
			manager.Friends = client.GetFriendsResult();
			Assert.Equal("Me", manager.OwnInfo.Name);
			Friend ann = Assert.Single(manager.Friends);
			Assert.Equal(FriendState.RequestReceived, ann.State);
			Assert.Equal("fb42", ann.PictureData.Data);

			client.SendAddFriend(42);
			Assert.True(SpinWait.SpinUntil(() => client.FriendAddedResultAvailable, 5000));
			// ErrorData.Command names the answer that was just read, including a successful one.
			Assert.Equal((byte)FriendMessages.AddFriendResult, client.ErrorData.Command);
			Assert.True(client.GetAddFriendResult());
			// After AddFriend, GetFriendsResult gives the list with Ann now in the Friend state.
			manager.Friends = client.GetFriendsResult();
			Assert.Equal(FriendState.Friend, manager.GetFriend(42).State);

			client.SendAddFriendByName("Bob");
			Assert.True(SpinWait.SpinUntil(() => client.FriendAddedResultAvailable, 5000));
			Assert.Equal((byte)FriendMessages.AddFriendByNameResult, client.ErrorData.Command);
			// An answer whose success flag is false sets ErrorData.IsError, and GetAddFriendResult
			// returns false.
			Assert.True(client.ErrorData.IsError);
			Assert.False(client.GetAddFriendResult());
		}
		server.Wait();
		listener.Stop();
	}

	/// <summary>
	/// A server that closes after Connect gives Offline within the 5-second wait. A server that
	/// reads Connect and stays silent makes a 0.3-second wait end with OperationTimeout.
	/// </summary>
	[Theory]
	[InlineData(true, StatusCode.Offline)]
	[InlineData(false, StatusCode.OperationTimeout)]
	public void MissingAnswerIsReportedInErrorData(bool serverDrops, StatusCode expected)
	{
		var listener = StartServer();
		var server = Task.Run(() =>
		{
			var connection = listener.AcceptTcpClient();
			Receive(new BinaryReader(connection.GetStream()), FriendMessages.Connect);
			if (serverDrops)
			{
				connection.Close();
			}
			// The connection is returned so that, in the silent case, it stays open until the test
			// closes it after the client is disposed.
			return connection;
		});

		using (var client = new FriendClient(new PlainToken(), 2000))
		{
			Assert.False(client.BlockUntilAuthenticated(serverDrops ? 5 : 0.3f));
			Assert.True(client.ErrorData.IsError);
			Assert.Equal((byte)expected, client.ErrorData.StatusCode);
		}
		server.Result.Close();
		listener.Stop();
	}
}
