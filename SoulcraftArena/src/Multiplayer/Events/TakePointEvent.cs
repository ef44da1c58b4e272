/*
 * Tells clients to run TakePoints on a player, sending the player's network id and the amount as a
 * four-byte integer.
 */
using System.IO;
using SoulcraftArena.Entities.Units.Player;
using SoulcraftArenaServerDatatypes;


namespace SoulcraftArena.Multiplayer.Events
{
	public class TakePointEvent : BaseNetworkWithIdEvent
	{
		public int Points;

		/// <summary>
		/// With no player, the id list stays empty and Points stays zero until ReadFromStream fills
		/// both.
		/// </summary>
		public TakePointEvent() : this(null, 0) { }

		public TakePointEvent(BasePlayer setPlayer, int setPoints)
		{
			Points = setPoints;

			if (setPlayer != null)
			{
				MultiplayerSystem.Instance.ObjectManager.Register(setPlayer);
				NetworkIdList.Add(setPlayer.NetworkId);
			}
		}


		public override void WriteToStream(BinaryWriter writer, ReadWriteMode mode)
		{
			base.WriteToStream(writer, mode);

			writer.Write(Points);
		}

		public override void ReadFromStream(BinaryReader reader, ReadWriteMode mode)
		{
			base.ReadFromStream(reader, mode);

			Points = reader.ReadInt32();
		}

		public override void Execute()
		{
			if (MultiplayerSystem.IsClient)
			{
				var player = MultiplayerSystem.Instance.ObjectManager.Get<BasePlayer>(NetworkIdList[0]);

				if (player != null)
				{
					// Only a player that the object manager resolves is affected; an unknown id is
					// skipped.
					player.TakePoints(Points, true);
				}
			}
		}
	}
}
