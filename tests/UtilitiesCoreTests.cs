/*
 * Exercises core helpers: vector and bounding-volume math, compression and encryption round trips,
 * the command queue, the log, and a loopback client and server. Tests that change process-wide
 * settings, such as the current culture and Console.Out, put them back in a finally block. The
 * networking tests derive a server that records connects and echoes each message it is handed with
 * type 3. They also derive a client that collects every answer, then drive both over a free local
 * port.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Threading;
using Delta.Utilities.Authentication;
using Delta.Utilities.Compression;
using Delta.Utilities.Datatypes;
using Delta.Utilities.Datatypes.Collisions;
using Delta.Utilities.Helpers;
using Delta.Utilities.Helpers.Networking;
using Delta.Utilities.Helpers.Threading;
using Xunit;

public class UtilitiesCoreTests
{
	#region Vector
	/// <summary>
	/// Angles run a full 0 to 360 from -Y: (1, 0) gives 90 and (-1, 0) gives 270, not 90 again.
	/// </summary>
	[Theory]
	[InlineData(1, 0, 90)]
	[InlineData(-1, 0, 270)]
	public void AngleFromMinusYIsInDegrees(float x, float y, float degrees)
	{
		Assert.Equal(degrees, Vector.AngleBetweenVectors(-Vector.UnitY, new Vector(x, y, 0)), 3);
	}

	[Fact]
	public void VectorTextAndBinaryRoundTrip()
	{
		var vector = new Vector(-1.25f, 1e-7f, 123456.79f);
		CultureInfo previous = CultureInfo.CurrentCulture;
		// German formatting writes decimals with a comma, so this checks that ToString and
		// FromString agree under such a culture.
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		try
		{
			Assert.Equal(vector, Vector.FromString(vector.ToString()));
		}
		finally
		{
			CultureInfo.CurrentCulture = previous;
		}
		// Empty text reads as Vector.Zero.
		Assert.Equal(Vector.Zero, Vector.FromString(""));

		var stream = new MemoryStream();
		vector.Save(new BinaryWriter(stream));
		stream.Position = 0;
		Assert.Equal(vector, Vector.LoadProperty(new BinaryReader(stream)));
	}

	/// <summary>
	/// On the segment (0,0) to (10,0): (5,3) projects inside to (5,0), 3 away; (-4,3) clamps to the
	/// start, √(16+9) = 5 away; (13,-4) clamps to the end, √(9+16) = 5 away.
	/// </summary>
	[Theory]
	[InlineData(5, 3, 5, 0, 3)]
	[InlineData(-4, 3, 0, 0, 5)]
	[InlineData(13, -4, 10, 0, 5)]
	public void NearestPointOnSegmentIsClampedToItsEnds(float px, float py, float nearestX, float nearestY, float distance)
	{
		var start = Vector.Zero;
		var end = new Vector(10, 0, 0);
		var point = new Vector(px, py, 0);
		Assert.Equal(new Vector(nearestX, nearestY, 0), Vector.NearestVectorOnLineSegment(start, end, point));
		Assert.Equal(distance, Vector.DistanceToLineSegment(start, end, point), 4);
	}
	#endregion

	#region Bounding volumes
	[Theory]
	[InlineData(2, 2, 2, 3, 3, 3, ContainmentType.Contains)]
	[InlineData(8, 8, 8, 12, 12, 12, ContainmentType.Intersects)]
	[InlineData(11, 0, 0, 12, 1, 1, ContainmentType.Disjoint)]
	[InlineData(0, 0, 11, 1, 1, 12, ContainmentType.Disjoint)]
	public void BoxContainsBox(float minX, float minY, float minZ, float maxX, float maxY, float maxZ, ContainmentType expected)
	{
		// The box spans the per-axis minimum and maximum of the points, 0 to 10 on every axis; the
		// cases lie inside it, across x = 10, and wholly past x = 10 or z = 10.
		BoundingBox box = BoundingBox.Create(new List<Vector> { new Vector(10, 0, 10), Vector.Zero, new Vector(5, 10, 5) });
		Assert.Equal(expected, box.Contains(new BoundingBox(new Vector(minX, minY, minZ), new Vector(maxX, maxY, maxZ))));
	}

	[Theory]
	[InlineData(5, 5, 5, 2, ContainmentType.Contains)]
	[InlineData(5, 5, 9, 2, ContainmentType.Intersects)]
	[InlineData(5, 5, 13, 2, ContainmentType.Disjoint)]
	[InlineData(12, 12, 12, 2, ContainmentType.Disjoint)]
	public void BoxContainsSphere(float x, float y, float z, float radius, ContainmentType expected)
	{
		// Against 0 to 10: centre 5 with radius 2 is inside; z 9 reaches 7 to 11 and crosses the
		// face; z 13 reaches 11 to 15 and misses; (12,12,12) is outside on every axis.
		var box = new BoundingBox(Vector.Zero, new Vector(10, 10, 10));
		Assert.Equal(expected, box.Contains(new BoundingSphere(new Vector(x, y, z), radius)));
	}

	[Fact]
	public void BoxSphereRayAndPlane()
	{
		var box = new BoundingBox(Vector.Zero, new Vector(4, 6, 12));
		// The sphere is centred on the box, and its radius is half the diagonal: √(16+36+144) / 2
		// = 14 / 2 = 7.
		BoundingSphere sphere = box.ToBoundingSphere();
		Assert.Equal(new Vector(2, 3, 6), sphere.Center);
		Assert.Equal(7f, sphere.Radius, 4);

		// The downward ray at (1,1) passes through the box's x-y area, while the ray from x = 5
		// heads along +X away from x ≤ 4. The box at z 40 to 50 lies far above this box's 0 to 12,
		// yet counts as contained, so heights are not compared here.
		Assert.True(box.ContainsHorizontal(new Ray(new Vector(1, 1, 50), -Vector.UnitZ)));
		Assert.False(box.ContainsHorizontal(new Ray(new Vector(5, 1, 0), Vector.UnitX)));
		Assert.Equal(ContainmentType.Contains, box.ContainsHorizontal(new BoundingBox(new Vector(1, 1, 40), new Vector(2, 2, 50))));

		// DotCoordinate is the normal's dot product with the point plus Distance: 5 + (-2) = 3 for
		// (7,7,5), and -2 at the origin.
		var plane = new Plane { Normal = Vector.UnitZ, Distance = -2 };
		Assert.Equal(3f, plane.DotCoordinate(new Vector(7, 7, 5)));
		Assert.Equal(-2f, plane.DotCoordinate(Vector.Zero));
	}
	#endregion

	#region Compression and encryption
	[Fact]
	public void CompressionRoundTrip()
	{
		var data = new byte[300000];
		// Seeded random bytes barely compress, so the round trip must hold even when the packed
		// form gains nothing.
		new Random(5).NextBytes(data);
		Assert.Equal(data, SimpleCompression.DeCompress(SimpleCompression.Compress(data)));
	}

	[Fact]
	public void StringCrypterRoundTrip()
	{
		var key = new SymmetricKey(RandomHelper.GetRandomBytes(24), RandomHelper.GetRandomBytes(8));
		// The ä checks that characters beyond ASCII survive encryption and decryption.
		string encrypted = StringCrypter.StringEncrypt("Pässwort 123", key);
		Assert.NotEqual("Pässwort 123", encrypted);
		Assert.Equal("Pässwort 123", StringCrypter.StringDecrypt(encrypted, key));
	}

	[Fact]
	public void PrivateKeyDecryptsBlocksEncryptedWithItsPublicKey()
	{
		// Encrypt reads public.key and Decrypt private.key from the base directory, where the stand-in servers make them.
		Servers.Program.MakeKeys();
		var data = new byte[300];
		new Random(9).NextBytes(data);
		Assert.Equal(data, Encryption.Decrypt(0, Encryption.Encrypt(0, data)));
	}

	[Fact]
	public void SymmetricTokenDecryptsWhatTheServerEncrypted()
	{
		byte[] key = RandomHelper.GetRandomBytes(24);
		byte[] iv = RandomHelper.GetRandomBytes(8);
		var token = new byte[32];
		// A nonzero last byte shows that the whole 32-byte token was read back in place.
		token[31] = 7;
		var expires = new DateTime(2030, 1, 2, 3, 4, 5, DateTimeKind.Utc);

		// Plain layout: the user id as an 8-byte long, the 32 token bytes, then the expiry as
		// 8-byte ticks, 48 bytes in all that TripleDES encrypts with its default padding.
		var plain = new MemoryStream();
		var plainWriter = new BinaryWriter(plain);
		plainWriter.Write(123456789L);
		plainWriter.Write(token);
		plainWriter.Write(expires.Ticks);
		byte[] encrypted;
		using (TripleDES tripleDes = TripleDES.Create())
		{
			encrypted = tripleDes.CreateEncryptor(key, iv).TransformFinalBlock(plain.ToArray(), 0, (int)plain.Length);
		}
		var message = new MemoryStream();
		var writer = new BinaryWriter(message);
		// The message is the ciphertext length as an int followed by the ciphertext, which Load
		// reads and decrypts with the same key and IV.
		writer.Write(encrypted.Length);
		writer.Write(encrypted);
		message.Position = 0;

		var data = new SymmetricEncryptedUserIdTokenData();
		data.Load(new BinaryReader(message), new SymmetricKey(key, iv));

		Assert.Equal((123456789L, expires), (data.UserId, data.ExpirationTime));
		Assert.Equal(token, data.Token);
	}
	#endregion

	#region CommandQueue and Log
	[Theory]
	[InlineData(false, "a b c")]
	[InlineData(true, "a")]
	public void CommandQueueHandsCommandsOverInOrder(bool singleCommandOnly, string expected)
	{
		var handled = new List<string>();
		// The handler records each command's Type. With singleCommandOnly, one ProcessCommands
		// call hands over only the first command, "a"; otherwise it hands over all three in
		// enqueue order.
		var queue = new CommandQueue<string>(command => handled.Add(command.Type), singleCommandOnly);
		queue.Enqueue(new Command<string>("a"));
		queue.Enqueue(new Command<string>("b"));
		queue.Enqueue(new Command<string>("c"));
		queue.ProcessCommands();
		Assert.Equal(expected, string.Join(" ", handled));
	}

	[Fact]
	public void LogWritesEveryCategoryUpToItsLevel()
	{
		TextWriter previous = Console.Out;
		var output = new StringWriter();
		Console.SetOut(output);
		try
		{
			// Every category gets level 1, so level-1 messages are written as "[Category(1)] text"
			// and level-2 ones are dropped.
			Log.SetLogLevelAll(1);
			foreach (LogCategory category in Enum.GetValues(typeof(LogCategory)))
			{
				Log.Info(category, 1, "shown " + category);
				Log.Info(category, 2, "hidden " + category);
			}
		}
		finally
		{
			Console.SetOut(previous);
		}
		foreach (LogCategory category in Enum.GetValues(typeof(LogCategory)))
		{
			Assert.Contains("[" + category + "(1)] shown " + category, output.ToString());
			Assert.DoesNotContain("hidden " + category, output.ToString());
		}
	}
	#endregion

	#region Networking
	private class TestServer : BaseServer
	{
		public readonly List<string> Events = new List<string>();

		/// <summary>
		/// The recorded events show that a client with protocol version 3 ends up authenticated and
		/// one with version 2 does not.
		/// </summary>
		public TestServer(int port) : base(port, 3, 4) { }

		protected override void OnCheckAuthenticationData(ClientData client, byte authenticationMode)
		{
			// Called first so the recorded IsAuthenticated reflects the base check.
			base.OnCheckAuthenticationData(client, authenticationMode);
			// Events is locked because the test thread reads it under the same lock while the
			// server adds to it.
			lock (Events)
			{
				Events.Add("connect " + client.RemoteProtocolVersion + " " + authenticationMode + " " + client.IsAuthenticated);
			}
			// Answers the connect message at once, as the login server does.
			SendBytes(client, 3, new byte[0]);
		}

		protected override void OnMessageReceived(ClientData client, byte messageType, BinaryReader data)
		{
			// Takes all bytes of the reader's stream as the payload and echoes them back with type
			// 3.
			byte[] payload = data.ReadBytes((int)data.BaseStream.Length);
			lock (Events)
			{
				Events.Add("message " + messageType + " " + payload.Length);
			}
			SendBytes(client, 3, payload);
		}
	}

	private class TestClient : Client
	{
		public readonly List<byte[]> Answers = new List<byte[]>();

		public TestClient(int port, int protocolVersion)
			: base("127.0.0.1", port, protocolVersion, 0, new BaseAuthenticationData(), 4, 5000)
		{
			Connect();
		}

		public override void Connect()
		{
			base.Connect();
			// The game's clients set their handler after Connect, which the server's first answer may have overtaken.
			Thread.Sleep(200);
			Connection.MessageReceived = (client, messageType, data) => Answers.Add(data.ReadBytes((int)data.BaseStream.Length));
		}
	}

	private static int GetFreePort()
	{
		// Port 0 lets the system pick a free port; the listener is stopped so the test server can
		// bind that port.
		var listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		int port = ((IPEndPoint)listener.LocalEndpoint).Port;
		listener.Stop();
		return port;
	}

	[Fact]
	public void ClientAndServerExchangeWholeMessages()
	{
		int port = GetFreePort();
		using (var server = new TestServer(port))
		using (var wrongVersion = new TestClient(port, 2))
		using (var client = new TestClient(port, 3))
		{
			// Only the 200000-byte message appears in the server's events, so this one byte from
			// the version-2 client never reaches OnMessageReceived.
			wrongVersion.SendBytes(2, new byte[] { 1 });
			var payload = new byte[200000];
			new Random(3).NextBytes(payload);
			// The server must record exactly one message of 200000 bytes, so the large payload has
			// to arrive as a single message.
			client.SendBytes(2, payload);

			Assert.True(SpinWait.SpinUntil(() => client.Answers.Count == 2, 5000));
			// The first answer is the empty reply to the connect, and the second is the echoed
			// payload.
			Assert.Equal(new[] { new byte[0], payload }, client.Answers);
			Assert.False(client.ErrorData.IsError);
			// The result is not asserted here; the checks below fail if the two connects have not
			// been recorded.
			SpinWait.SpinUntil(() => { lock (server.Events) { return server.Events.FindAll(e => e.StartsWith("connect")).Count == 2; } }, 5000);
			lock (server.Events)
			{
				Assert.Contains("connect 2 0 False", server.Events);
				Assert.Contains("connect 3 0 True", server.Events);
				Assert.Equal(new[] { "message 2 200000" }, server.Events.FindAll(e => e.StartsWith("message")));
			}

			// Closing the server must show up on the connected client as an error with
			// StatusCode.Offline.
			server.Dispose();
			SpinWait.SpinUntil(() => client.ErrorData.IsError, 5000);
			Assert.Equal((true, (byte)StatusCode.Offline), (client.ErrorData.IsError, client.ErrorData.StatusCode));
		}
	}

	[Fact]
	public void RefusedConnectionSetsErrorData()
	{
		// Nothing listens on the fresh port, so the connect made in the constructor is refused:
		// the error data says Offline and the connection has no socket.
		using (var client = new TestClient(GetFreePort(), 3))
		{
			Assert.Equal((true, (byte)StatusCode.Offline), (client.ErrorData.IsError, client.ErrorData.StatusCode));
			Assert.Null(client.Connection.Socket);
		}
	}
	#endregion
}
