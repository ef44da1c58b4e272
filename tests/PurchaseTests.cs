using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Delta.Utilities.Authentication.Authentication;
using Delta.Utilities.Helpers;
using Delta.Utilities.Helpers.Networking;
using Delta.Utilities.Tracker;
using SoulcraftArena.Network;
using Xunit;

public class PurchaseTests
{
	/// <summary>The login token; written plainly here, as the loopback lobby cannot decrypt.</summary>
	private class PlainToken : EncryptedUserIdTokenData
	{
		public PlainToken()
			: base(7, new byte[32])
		{
		}

		public override void Save(BinaryWriter writer)
		{
			writer.Write(UserId);
		}
	}

	/// <summary>A lobby on this machine that refuses every Android purchase, as for a duplicate or a bad signature.</summary>
	private class RefusingLobby : BaseServer
	{
		public readonly List<string> Purchases = new List<string>();

		public RefusingLobby(int port)
			: base(port, SoulcraftVersionInfo.SoulcraftVersion.ProtocolVersion, (byte)EnumHelper.GetCount<Messages>())
		{
		}

		protected override void OnMessageReceived(ClientData client, byte messageType, BinaryReader data)
		{
			if (messageType != (byte)Messages.ClientPurchaseAndroid)
			{
				return;
			}
			lock (Purchases)
			{
				Purchases.Add(data.ReadString() + " " + data.ReadString() + " " + data.ReadInt32() + " " + data.ReadInt32() + " " + data.ReadInt32());
			}
			var answer = new MemoryStream();
			new BinaryWriter(answer).Write(false);
			Send(client, (byte)Messages.ServerProcessPurchaseResult, answer);
		}
	}

	// The steps PurchaseManagerAndroid takes once the store purchase is consumed: send it, wait
	// for the lobby's answer, read it. A refusal must read as refused, and only once.
	[Fact]
	public void PurchaseTheLobbyRefusesIsReadAsRefused()
	{
		var listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		int port = ((IPEndPoint)listener.LocalEndpoint).Port;
		listener.Stop();
		using (var lobby = new RefusingLobby(port))
		using (var client = new SCClient("127.0.0.1", port, new PlainToken()))
		{
			client.SendPurchaseAndroid("signature", "{\"purchaseToken\":\"t\"}", new UserData(7, 100, 2, 3));

			Assert.True(client.BlockUntilPurchaseResponse(10));
			Assert.False(client.GetProcessPurchaseResult());
			Assert.False(client.PurchaseResponseAvailable);
			lock (lobby.Purchases)
			{
				Assert.Equal(new[] { "signature {\"purchaseToken\":\"t\"} 100 2 3" }, lobby.Purchases);
			}
		}
	}
}
