using System.IO;
using SoulcraftArena.Entities.Units;

namespace SoulcraftArena.Multiplayer.GameServer
{
	/// <summary>
	/// Represents a player with its matchmaking skill and team, as reported to the matchmaker.
	/// </summary>
	public class MatchmakingPlayer
	{
		/// <summary>
		/// Id of the user.
		/// </summary>
		public long UserId;
		/// <summary>
		/// The matchmaking skill of the user.
		/// </summary>
		public float MatchmakingSkill;
		/// <summary>
		/// The team of the user.
		/// </summary>
		public UnitTeam Team;
		/// <summary>
		/// Set when the player joined the game too late for its skill ranking to be applied.
		/// </summary>
		public bool doNotApplyMatchmakingSkillRankingJoinedGameTooLate;

		/// <summary>
		/// Initializes a new instance of the MatchmakingPlayer class.
		/// </summary>
		public MatchmakingPlayer()
		{
			UserId = -1;
			MatchmakingSkill = 0.5f;
			Team = UnitTeam.Team0;
		}

		/// <summary>
		/// Initializes a new instance of the MatchmakingPlayer class.
		/// </summary>
		public MatchmakingPlayer(long userId, float matchmakingSkill, UnitTeam team)
		{
			UserId = userId;
			MatchmakingSkill = matchmakingSkill;
			Team = team;
		}

		/// <summary>
		/// Writes the matching data to the <see cref="BinaryWriter"/> stream.
		/// </summary>
		public void WriteToStream(BinaryWriter writer)
		{
			// Field order and widths must match ReadFromStream: 8-byte id, 4-byte float, then the
			// team as a 4-byte int. The late-join flag is not written, so a read instance keeps
			// its own value.
			writer.Write(UserId);
			writer.Write(MatchmakingSkill);
			writer.Write((int)Team);
		}

		/// <summary>
		/// Reads the matching data from the <see cref="BinaryReader"/> stream.
		/// </summary>
		public void ReadFromStream(BinaryReader reader)
		{
			UserId = reader.ReadInt64();
			MatchmakingSkill = reader.ReadSingle();
			Team = (UnitTeam)reader.ReadInt32();
		}

		public override int GetHashCode()
		{
			return UserId.GetHashCode();
		}

		/// <summary>
		/// Identity is UserId alone, so two entries for one user with different skill or team are
		/// equal in sets and dictionaries.
		/// </summary>
		public override bool Equals(object obj)
		{
			MatchmakingPlayer other = obj as MatchmakingPlayer;
			return other != null && UserId == other.UserId;
		}
	}
}
