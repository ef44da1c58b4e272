/*
 * On the server, answers a connecting user by queueing a PrepareLevelEvent addressed to that
 * client alone, built from the current players, that client's player and the game mode.
 */
using System.IO;
using Delta.Utilities.Helpers;
using Delta.Utilities.Helpers.Networking;
using SoulcraftArenaServerDatatypes;


namespace SoulcraftArena.Multiplayer.Events
{
	public class ClientConnectedEvent : BaseNetworkEvent
	{
		public long userId;

		public ClientConnectedEvent() : this(-1L) { }

		public ClientConnectedEvent(long userId)
		{
			this.userId = userId;
		}

		public override void Execute()
		{
			if (MultiplayerSystem.Instance.Mode == MultiplayerMode.Server)
			{
				var client = MultiplayerSystem.Instance.GetClient(userId);

				// Without a player list there is nothing to prepare, so the event only logs and
				// stops before building the reply.
				if (Program.RootScene.Players == null)
				{
					Log.Info("Program.RootScene.Players null");
					return;
				}

				var sendEvent = new PrepareLevelEvent(Program.RootScene.Players, MultiplayerSystem.Instance.GetPlayer(client), MultiplayerSystem.Instance.GameMode);
				MultiplayerSystem.Instance.EventManager.AddSendEvent(sendEvent, client);
			}
		}


		/// <summary>
		/// Both stream methods only log a warning, so userId is never written or read.
		/// </summary>
		public override void WriteToStream(BinaryWriter writer, ReadWriteMode mode)
		{
			Log.Warning("This is not a real Network event! Do not try to send this over network!");
		}
		public override void ReadFromStream(BinaryReader reader, ReadWriteMode mode)
		{
			Log.Warning("This is not a real Network event! Do not try to send this over network!");
		}
	}
}
