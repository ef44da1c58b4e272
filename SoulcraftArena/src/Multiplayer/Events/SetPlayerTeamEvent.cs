/*
 * Tells clients which team a player now belongs to, sending the player's network id followed by
 * the team.
 */
using System.IO;
using SoulcraftArena.Entities.Units;
using SoulcraftArena.Entities.Units.Player;
using SoulcraftArenaServerDatatypes;


namespace SoulcraftArena.Multiplayer.Events
{
	public class SetPlayerTeamEvent : BaseNetworkWithIdEvent
	{
		public UnitTeam NewTeam;

		public SetPlayerTeamEvent() : this(null, UnitTeam.Team0) { }

		public SetPlayerTeamEvent(BasePlayer player, UnitTeam newTeam)
		{
			NewTeam = newTeam;

			if (player != null)
			{
				MultiplayerSystem.Instance.ObjectManager.Register(player);
				NetworkIdList.Add(player.NetworkId);
			}
		}

		public override void ReadFromStream(BinaryReader reader, ReadWriteMode mode)
		{
			base.ReadFromStream(reader, mode);

			// The team travels as one byte, so only enum values from 0 to 255 survive the round
			// trip.
			NewTeam = (UnitTeam)reader.ReadByte();
		}

		public override void WriteToStream(BinaryWriter writer, ReadWriteMode mode)
		{
			base.WriteToStream(writer, mode);

			writer.Write((byte)NewTeam);
		}

		public override void Execute()
		{
			if (MultiplayerSystem.IsClient)
			{
				var player = MultiplayerSystem.Instance.ObjectManager.Get<BasePlayer>(NetworkIdList[0]);

				if (player != null)
				{
					// UpdateTeam runs only for a player that the client's object manager can
					// resolve.
					player.UpdateTeam(NewTeam);
				}
			}
		}
	}
}
