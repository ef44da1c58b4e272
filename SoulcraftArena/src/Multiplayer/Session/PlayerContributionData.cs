/*
 * Carries one player's match rewards (XP, gold, win streak and match result) as INetworkData,
 * writing and reading the fields as fixed-size binary values in one shared order. The Player
 * reference is kept locally only and is not serialized.
 */
using System.IO;
using SoulcraftArena.Entities.Units.Player;
using SoulcraftArenaServerDatatypes;

namespace SoulcraftArena.Multiplayer.Session
{
	public class PlayerContributionData : INetworkData
	{
		public long UserID;
		public int PlayerBaseXP;
		public int PlayerXP;
		public int CommunityBoostXP;
		public int MatchGold;
		public int VaultGold;
		public int WinStreak;
		public bool MatchWon;

		public BasePlayer Player = null;

		public PlayerContributionData()
		{
			UserID = -1;
			PlayerBaseXP = 0;
			PlayerXP = 0;
			CommunityBoostXP = 0;
			MatchGold = 0;
			VaultGold = 0;
			WinStreak = 0;
			MatchWon = false;
			Player = null;
		}

		/// <summary>
		/// Writes 8 + 6 * 4 + 1 = 33 bytes and ignores mode; the field order must match
		/// ReadFromStream exactly, or every later value is misread.
		/// </summary>
		public void WriteToStream(BinaryWriter writer, ReadWriteMode mode)
		{
			writer.Write(UserID);
			writer.Write(PlayerBaseXP);
			writer.Write(PlayerXP);
			writer.Write(CommunityBoostXP);
			writer.Write(MatchGold);
			writer.Write(VaultGold);
			writer.Write(WinStreak);
			writer.Write(MatchWon);
		}

		public void ReadFromStream(BinaryReader reader, ReadWriteMode mode)
		{
			UserID = reader.ReadInt64();
			PlayerBaseXP = reader.ReadInt32();
			PlayerXP = reader.ReadInt32();
			CommunityBoostXP = reader.ReadInt32();
			MatchGold = reader.ReadInt32();
			VaultGold = reader.ReadInt32();
			WinStreak = reader.ReadInt32();
			MatchWon = reader.ReadBoolean();
		}
	}
}
