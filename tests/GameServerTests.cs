/*
 * Starts the game's Program.Main in server mode on its own thread, with a new temporary data
 * directory. The test then speaks the framed protocol over raw TCP and checks that a client
 * sending a wrong protocol version, or an authentication mode the server does not accept, gets
 * exactly one refusal event and is then disconnected. The finally block quits the application and
 * resets Program and MultiplayerSystem state, which is why the class runs in the non-parallel
 * Program collection.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Delta.Engine;
using Delta.Utilities.Authentication;
using Delta.Utilities.Authentication.Authentication;
using Delta.Utilities.Helpers;
using SoulcraftArena;
using SoulcraftArena.Multiplayer;
using SoulcraftArena.Multiplayer.Events;
using SoulcraftArena.Multiplayer.Messages;
using SoulcraftVersionInfo;
using Xunit;

[Collection("Program")]
public class GameServerTests
{
	/// <summary>The server answers a refused client's connect message with one event, then closes the connection.</summary>
	[Theory]
	[InlineData(SoulcraftVersion.ProtocolVersion + 1, typeof(WrongVersionEvent), new byte[] { SoulcraftVersion.ProtocolVersion, 0, 0, 0 })]
	[InlineData(SoulcraftVersion.ProtocolVersion, typeof(AuthenticationFailedEvent), new byte[] { (byte)StatusCode.InvalidAuthenticationMode })]
	public void ServerRefusesAClientWithItsEvent(int protocolVersion, Type refusal, byte[] refusalData)
	{
		// The previous value is restored in finally, so tests that run later see the original data
		// directory.
		string previous = Environment.GetEnvironmentVariable(DirectoryHelper.DataDirectoryVariable);
		Environment.SetEnvironmentVariable(DirectoryHelper.DataDirectoryVariable, Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N")));
		// Binding port 0 yields a free port number. The listener is stopped again so the server
		// can bind that port.
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		Exception failure = null;
		Thread server = new Thread(() =>
		{
			try
			{
				Program.Main(new[] { "Server", port.ToString(), "1", "INFINITEArena2v2" });
			}
			catch (Exception ex)
			{
				failure = ex;
			}
		});
		// Sized exactly to the expected answer: 1 message id byte, 4 length bytes, 4 event-count
		// bytes and 1 event id byte make 10, plus the refusal data.
		byte[] answer = new byte[10 + refusalData.Length];
		int answerLength = 0;
		int afterAnswer = -1;
		try
		{
			server.Start();
			using (TcpClient client = new TcpClient())
			{
				// The server thread needs time to start listening, so connecting is retried every
				// 50 ms for up to 15 seconds.
				for (DateTime end = DateTime.UtcNow.AddSeconds(15); !client.Connected && DateTime.UtcNow < end; Thread.Sleep(50))
				{
					try
					{
						client.Connect(IPAddress.Loopback, port);
					}
					catch (SocketException)
					{
					}
				}
				NetworkStream stream = client.GetStream();
				stream.ReadTimeout = 10000;
				// Connect message: id 0, payload length 5, protocol version, authentication mode (anonymous).
				BinaryWriter writer = new BinaryWriter(stream);
				writer.Write((byte)0);
				writer.Write(5);
				writer.Write(protocolVersion);
				writer.Write((byte)AuthenticationMode.Anonymous);
				writer.Flush();
				// Reads until the buffer is full or Read returns 0, meaning the server closed
				// early; answerLength counts only the bytes received.
				for (int read = 1; read > 0 && answerLength < answer.Length; answerLength += read)
				{
					read = stream.Read(answer, answerLength, answer.Length - answerLength);
				}
				// A further read returning 0 shows the server closed the connection after its
				// answer.
				afterAnswer = stream.Read(new byte[1], 0, 1);
			}
			Thread.Sleep(300);
		}
		finally
		{
			Application.Quit();
			server.Join(5000);
			MultiplayerSystem.Instance.Dispose();
			Program.OverrideScene = null;
			Program.RootScene = null;
			Environment.SetEnvironmentVariable(DirectoryHelper.DataDirectoryVariable, previous);
		}
		Assert.Null(failure);
		Assert.False(server.IsAlive);
		// One Event message (id, payload length) holding one event: its id and its data.
		BinaryReader reader = new BinaryReader(new MemoryStream(answer, 0, answerLength));
		Assert.Equal((byte)MultiplayerMessage.Event, reader.ReadByte());
		// The payload is the 4-byte event count, the 1-byte event id and the data. With the 4-byte
		// version data that makes 5 + 4 = 9.
		Assert.Equal(5 + refusalData.Length, reader.ReadInt32());
		Assert.Equal(1, reader.ReadInt32());
		Assert.Equal(EventRegistry.GetId((BaseNetworkEvent)Activator.CreateInstance(refusal)), reader.ReadByte());
		Assert.Equal(refusalData, reader.ReadBytes(refusalData.Length));
		// Then the server closes the connection.
		Assert.Equal(0, afterAnswer);
	}
}
