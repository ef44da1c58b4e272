/*
 * Holds one player's end-of-match inputs for SkillCalculator, whose ProcessData overwrites Kills,
 * Deaths, Assists and Minions with rates and fills the three result fields.
 */
using SoulcraftArena.Entities.Units;
using SoulcraftArena.Entities.Units.Player;

namespace SoulcraftArena.Multiplayer.Session
{
	public class PlayerGameEndData
	{
		public BasePlayer Player;
		public long UserId;
		
		public float BaseSkill;
		public float PlayTime;
		public float Kills;
		public float Deaths;
		public float Assists;
		public float Minions;

		public UnitTeam Team;

		public float Score;
		public float ExpectedScore;
		public float FinalMatchmakingSkillChange;
	}
}
