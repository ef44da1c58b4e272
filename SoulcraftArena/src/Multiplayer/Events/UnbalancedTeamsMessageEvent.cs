/*
 * Pushes the unbalanced-teams timer state to clients, whose active game scene takes over the
 * activate flag and the remaining countdown.
 */
using System.IO;
using SoulcraftArena.UI.Scenes;
using SoulcraftArenaServerDatatypes;


namespace SoulcraftArena.Multiplayer.Events
{
	/// <summary>
	/// Uses no ids, so the base payload is a zero count, followed by the countdown and then the
	/// activate flag.
	/// </summary>
	public class UnbalancedTeamsMessageEvent : BaseNetworkWithIdEvent
	{
		private int countdown;
		private bool activate;

		public UnbalancedTeamsMessageEvent() : this(false, 0) { }

		public UnbalancedTeamsMessageEvent(bool setActivate, int setCountdown)
		{
			activate = setActivate;
			countdown = setCountdown;
		}

		public override void WriteToStream(BinaryWriter writer, ReadWriteMode mode)
		{
			base.WriteToStream(writer, mode);

			writer.Write(countdown);
			writer.Write(activate);

		}

		public override void ReadFromStream(BinaryReader reader, ReadWriteMode mode)
		{
			base.ReadFromStream(reader, mode);

			countdown = reader.ReadInt32();
			activate = reader.ReadBoolean();
		}

		public override void Execute()
		{
			if (MultiplayerSystem.IsClient)
			{
				//ugly, but ok
				if (Program.OverrideScene is GameScene)
				{
					var gameScene = Program.OverrideScene as GameScene;

					// Besides being a client, the mode must not be Server for the scene values to
					// change.
					if (MultiplayerSystem.Instance.Mode != MultiplayerMode.Server)
					{
						gameScene.IsUnbalanceTimerCounting = activate;
						gameScene.CurrentUnbalanceCountdown = countdown;
					}
				}
			}
		}
	}
}
