// Stand-in for the game's game-instance manager (GIMClient, port 5043): takes the game servers' connect (protocol 2,
// mode 6, no authentication data) and their ready, status and player messages, and logs them. The matchmaking that
// starts the game servers is Matchmaking.cs.
using System;
using System.IO;
using System.Net;
using Delta.Utilities.Authentication;
using Delta.Utilities.Helpers;
using Delta.Utilities.Helpers.Networking;
using SoulcraftArena.Multiplayer.GameServer;
using SoulcraftArena.UI.Scenes;

namespace Servers
{
	public class GimPart : BaseServer
	{
		public const int Port = 5043;

		public GimPart() : base(Port, GIMClient.GIMProtocolVersion, (byte)EnumHelper.GetCount<GIMMessages>(), IPAddress.Loopback)
		{
		}

		/// <summary>Accepts game servers of the protocol version and tells them so.</summary>
		protected override void OnCheckAuthenticationData(ClientData client, byte authenticationMode)
		{
			base.OnCheckAuthenticationData(client, authenticationMode);
			Log.Info("Game-instance manager part: a game server connects, mode " + authenticationMode + ", protocol " + client.RemoteProtocolVersion + ": " + (client.IsAuthenticated ? "accepted" : "refused"));
			using (var stream = new MemoryStream())
			{
				var writer = new BinaryWriter(stream);
				writer.Write(client.IsAuthenticated);
				writer.Write((byte)StatusCode.Ok);
				writer.Flush();
				Send(client, (byte)GIMMessages.ServerAuthenticationStatus, stream);
			}
		}

		protected override void OnMessageReceived(ClientData client, byte messageType, BinaryReader data)
		{
			string text = ((GIMMessages)messageType).ToString();
			switch ((GIMMessages)messageType)
			{
				case GIMMessages.ClientGameInstanceStatus:
					text += ": game state " + (GameStateType)data.ReadInt32() + ", game time less its maximum " + data.ReadInt32();
					break;
				case GIMMessages.ClientPlayerDisconnected:
					long userId = data.ReadInt64();
					text += ": user " + userId;
					Matchmaking.PlayerLeft(userId);
					break;
				case GIMMessages.ClientGameInstancePlayerStatus:
					for (int count = data.ReadInt32(); count > 0; count--)
					{
						text += " (user " + data.ReadInt64() + ", skill " + data.ReadSingle() + ", team " + data.ReadInt32() + ")";
					}
					break;
			}
			Log.Info("Game-instance manager part: " + text);
		}
	}
}
