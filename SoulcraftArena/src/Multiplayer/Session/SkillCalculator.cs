/*
 * Computes each player's matchmaking skill change after a match. Callers add each player's data,
 * call ProcessData, then check IsValidGame before reading results from GetPersonalData. Team
 * totals become per-player rates, and each player's weighted rate is scaled by the team rate and
 * by an expected score, then shifted by win or loss and clamped to plus or minus MaxSkillChange.
 */
using System.Collections.Generic;
using System.Linq;
using Delta.Utilities.Helpers;

namespace SoulcraftArena.Multiplayer.Session
{
    public class SkillCalculator
    {
		public bool IsValidGame { get; private set; }

		private const float WeightKills = 4.0f;
		private const float WeightDeaths = 2.0f;
		private const float WeightAssists = 3.0f;
		private const float WeightMinions = 1.0f;
		/// <summary>
		/// The weights sum to 10; deaths lower the score but raise the activity measure.
		/// </summary>
		private const float WeightSum = WeightKills + WeightDeaths + WeightAssists + WeightMinions;

		private const float ActivityThreshold = 0.1f;

		public const float MaxSkillChange = 0.1f;

		public const float MinSkill = 0.2f;
		public const float MaxSkill = 10.0f;

		private IList<PlayerGameEndData> personalSkill;

		private TeamData<float> teamAverageSkill;
		private TeamData<int> teamPlayerCount;

		private TeamData<float> teamKills;
		private TeamData<float> teamDeaths;
		private TeamData<float> teamAssists;
		private TeamData<float> teamMinions;

		private TeamData<float> teamWeightedScore;

		private float totalGameTime;
		private float maximumGameTime;

		private SoulcraftArena.Entities.Units.UnitTeam winTeam;

		public SkillCalculator(float totalGameTime, float maximumGameTime, SoulcraftArena.Entities.Units.UnitTeam winTeam)
		{
			this.winTeam = winTeam;

			this.totalGameTime = totalGameTime;
			this.maximumGameTime = maximumGameTime;

			personalSkill = new List<PlayerGameEndData>();

			teamAverageSkill = new TeamData<float>();
			teamPlayerCount = new TeamData<int>();

			teamKills = new TeamData<float>();
			teamDeaths = new TeamData<float>();
			teamAssists = new TeamData<float>();
			teamMinions = new TeamData<float>();

			teamWeightedScore = new TeamData<float>();
		}

		public void AddPersonalContribution(PlayerGameEndData personalData)
		{
			if (personalData != null)
			{
				personalSkill.Add(personalData);
			}
		}

		public void ProcessData()
		{
			// Cleared first, so every early return leaves the game marked invalid.
			IsValidGame = false;

			// Totals are added to the team arrays without clearing them, and player stats are
			// overwritten below, so results hold for a single ProcessData call.
			foreach (PlayerGameEndData data in personalSkill)
			{
				teamPlayerCount[data.Team]++;

				teamAverageSkill[data.Team] += data.BaseSkill;

				teamKills[data.Team] += data.Kills;
				teamDeaths[data.Team] += data.Deaths;
				teamAssists[data.Team] += data.Assists;
				teamMinions[data.Team] += data.Minions;
			}

			// Both teams need a player, which also keeps the divisions by player count below from
			// dividing by zero.
			if (teamPlayerCount[SoulcraftArena.Entities.Units.UnitTeam.Team0] <= 0 || teamPlayerCount[SoulcraftArena.Entities.Units.UnitTeam.Team1] <= 0)
			{
				return;
			}

			bool tooLowActivity = false;

			ForEachTeam(delegate(SoulcraftArena.Entities.Units.UnitTeam team)
				{
					teamAverageSkill[team] = teamAverageSkill[team] / teamPlayerCount[team];
					
					// Per-player rate per unit of game time, e.g. 12 kills over 600 time with 3
					// players gives 12 / 600 / 3 = 0.0067.
					teamKills[team] = teamKills[team] / totalGameTime / teamPlayerCount[team];
					teamDeaths[team] = teamDeaths[team] / totalGameTime / teamPlayerCount[team];
					teamAssists[team] = teamAssists[team] / totalGameTime / teamPlayerCount[team];
					teamMinions[team] = teamMinions[team] / totalGameTime / teamPlayerCount[team];

					// Example: rates of 0.05 kills, deaths and assists and 0.2 minions give (0.2 +
					// 0.1 + 0.15 + 0.2) / 10 = 0.065, below 0.1, so the game is invalid.
					if ((teamKills[team] * WeightKills + teamDeaths[team] * WeightDeaths + teamAssists[team] * WeightAssists + teamMinions[team] * WeightMinions) / WeightSum < ActivityThreshold)
					{
						tooLowActivity = true;
						// This return leaves only the delegate for this team; the other team is
						// still processed before the check below.
						return;
					}
					
					// A zero or negative value makes the game invalid, since the player scores
					// are divided by it below.
					teamWeightedScore[team] = (teamKills[team] * WeightKills - teamDeaths[team] * WeightDeaths + teamAssists[team] * WeightAssists + teamMinions[team] * WeightMinions) / WeightSum;
					if (teamWeightedScore[team] <= 0f)
					{
						tooLowActivity = true;
					}
				});

			if (tooLowActivity)
			{
				return;
			}

			// Calculate score for each player
			foreach (var data in personalSkill)
			{
				// Rates use the player's own PlayTime, so a PlayTime of zero gives infinite or NaN
				// values.
				data.Kills = data.Kills / data.PlayTime;
				data.Deaths = data.Deaths / data.PlayTime;
				data.Assists = data.Assists / data.PlayTime;
				data.Minions = data.Minions / data.PlayTime;

				data.Score = (data.Kills * WeightKills - data.Deaths * WeightDeaths + data.Assists * WeightAssists + data.Minions * WeightMinions) / WeightSum;

				// A player whose rates equal the team's average rates gets a score of 1.0.
				data.Score = data.Score / teamWeightedScore[data.Team];
			}
			
			foreach (var data in personalSkill)
			{
				// Blends relative skill (weight 1) with raw skill (weight 4); e.g. BaseSkill 2
				// with team average 2 gives (1 + 8) / 5 = 1.8.
				data.ExpectedScore = (data.BaseSkill / teamAverageSkill[data.Team] * 1.0f + data.BaseSkill * 4.0f) / 5.0f;

				data.Score = data.Score / data.ExpectedScore;

				// Winners get at least 1.0 and losers at most 1.0, so after subtracting 1 a winner
				// never loses skill and a loser never gains.
				data.Score = (data.Team == winTeam) ? MathHelper.Max(1.0f, data.Score * 1.2f) : MathHelper.Min(1.0f, data.Score * 0.8f);

				data.Score = data.Score - 1.0f;

				// Example: maximumGameTime 1500 gives 10 * 0.01 = 0.1, so a score of 0.02 becomes
				// 0.2 and is clamped to 0.1.
				float maxChange = 10f * (15f / maximumGameTime);
				data.FinalMatchmakingSkillChange = data.Score / maxChange;
				
				if (data.FinalMatchmakingSkillChange > MaxSkillChange)
				{
					data.FinalMatchmakingSkillChange = MaxSkillChange;
				}
				
				if (data.FinalMatchmakingSkillChange < -MaxSkillChange)
				{
					data.FinalMatchmakingSkillChange = -MaxSkillChange;
				}
			}

			IsValidGame = true;
		}
		
		/// <summary>
		/// Runs the delegate for Team0, then Team1, and for no other team.
		/// </summary>
		private void ForEachTeam(TeamDelegate teamDelegate)
		{
			teamDelegate(SoulcraftArena.Entities.Units.UnitTeam.Team0);
			teamDelegate(SoulcraftArena.Entities.Units.UnitTeam.Team1);
		}
		
		/// <summary>
		/// Returns the calculator's own list, holding the same entries that ProcessData changed.
		/// </summary>
		public IList<PlayerGameEndData> GetPersonalData()
		{
			return personalSkill;
		}
	}
}
