/*
 * Keeps a game instance's connection to the matchmaker at a fixed local address and port,
 * connecting as soon as it is constructed. Each Send method first stores its command in
 * ErrorData.Command, then writes a small binary payload into a MemoryStream and hands it to Send.
 * Incoming messages are dispatched by casting their type byte to GIMMessages. Only the
 * authentication status message reads data, and it keeps its status byte in ErrorData.StatusCode.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Delta.Utilities.Helpers.Networking;
using Delta.Utilities.Helpers;
using SoulcraftArena.UI.Scenes;
using SoulcraftArena.Entities.Units;
namespace SoulcraftArena.Multiplayer.GameServer
{
	/// <summary>
	/// A <see cref="GIMClient"/> is required by the GIM server to communicate with the Matchmaker.
	/// It handles a GameInstance connection to the matchmaker.
	/// </summary>
	public class GIMClient : Client
	{
		public const int GIMServerPort = 5043;
		public const int GIMProtocolVersion = 2;
		public static readonly string GIMServerAddress = "127.0.0.1";
		
		public GIMClient (int instanceId)
			: base(GIMServerAddress, GIMServerPort, GIMProtocolVersion, 6, null,
			(byte)EnumHelper.GetCount<GIMMessages>(), 16000)
		{
			Connect();
		}
		
		public override void Connect ()
		{
			base.Connect ();
			// Plain assignment replaces any handler already on the connection, so only this
			// dispatcher receives messages.
			Connection.MessageReceived = MessageReceivedDelegate;
		}

		/// <summary>
		/// Handles received matchmaking messages.
		/// </summary>
		/// <param name="client">
		/// A <see cref="ClientData"/>, original sender client of this message.
		/// </param>
		/// <param name="messageType">
		/// A <see cref="System.Byte"/>, the messagetype.
		/// </param>
		/// <param name="data">
		/// A <see cref="System.IO.BinaryReader"/>, the message data.
		/// </param>
		public void MessageReceivedDelegate(ClientData client, byte messageType, BinaryReader data)
		{
			GIMMessages command = (GIMMessages)messageType;
			switch (command)
			{
				case GIMMessages.ClientConnect:
					Log.Info(LogCategory.Multiplayer, 5, "GIMClient: Connect received");
					break;
				case GIMMessages.ServerAuthenticationStatus:
					Log.Info(LogCategory.Default, 5, "ServerAuthenticationStatus recieved");
					// Reads past the leading boolean so the following byte is read as the status
					// code.
					data.ReadBoolean();
					ErrorData.StatusCode = data.ReadByte();
					Log.Info(LogCategory.Default, 5, "Authentication returned: " + ErrorData.StatusCode);
					break;
				default:
					break;
			}
		}
		
		public void SendGameInstanceStatus(GameStateType gameState, int remainingGameModeSeconds)
		{
			ErrorData.Command = (int)GIMMessages.ClientGameInstanceStatus;
			using (MemoryStream stream = new MemoryStream())
			{
				BinaryWriter writer = new BinaryWriter(stream);
				// The payload is two Int32 values, 8 bytes in all: the state's enum value, then
				// the seconds.
				writer.Write((int)gameState);
				writer.Write(remainingGameModeSeconds);
				writer.Flush();
				Send((byte)GIMMessages.ClientGameInstanceStatus, stream);
			}
		}

		public void SendGameServerReady()
		{
			ErrorData.Command = (int)GIMMessages.ClientGameInstanceReady;
			using (MemoryStream stream = new MemoryStream())
			{
				// The ready message carries no payload, so null is passed in place of a stream.
				Send((byte)GIMMessages.ClientGameInstanceReady, null);
			}
		}

		public void SendPlayerDisconnected(long userId)
		{
			ErrorData.Command = (int)GIMMessages.ClientPlayerDisconnected;
			using (MemoryStream stream = new MemoryStream())
			{
				BinaryWriter writer = new BinaryWriter(stream);
				writer.Write(userId);
				writer.Flush();
				Send((byte)GIMMessages.ClientPlayerDisconnected, stream);
			}
		}

		public void SendGameInstancePlayerStatus(List<MatchmakingPlayer> players)
		{
			ErrorData.Command = (int)GIMMessages.ClientGameInstancePlayerStatus;
			using (MemoryStream stream = new MemoryStream())
			{
				BinaryWriter writer = new BinaryWriter(stream);
				// The count prefix tells the reader how many 16-byte entries follow (Int64 id,
				// float skill, Int32 team), so three players make 4 + 48 = 52 bytes.
				writer.Write(players.Count);
				foreach (MatchmakingPlayer player in players)
				{
					player.WriteToStream(writer);
				}
				writer.Flush();
				Send((byte)GIMMessages.ClientGameInstancePlayerStatus, stream);
			}
		}
	}
}
