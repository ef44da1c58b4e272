// Stand-in for the Delta engine's Google Play games service: achievements and leaderboards are kept in memory,
// as there is no Google Play here; the overlays are only logged.
using System.Collections.Generic;
using Android.Util;
using Delta.Utilities.Achievements;

namespace Delta.Platforms.MonoDroid.PlayServices
{
	public class GooglePlayService : IAchievementAPI
	{
		/// <summary>Ids of the unlocked achievements.</summary>
		public HashSet<string> Unlocked { get; } = new HashSet<string>();

		/// <summary>Steps made on each incremental achievement.</summary>
		public Dictionary<string, int> Steps { get; } = new Dictionary<string, int>();

		/// <summary>Best score submitted to each leaderboard.</summary>
		public Dictionary<string, long> Scores { get; } = new Dictionary<string, long>();

		/// <summary>Google shows the achievements in its own overlay.</summary>
		public bool NeedsAchievementPage { get { return false; } }

		public bool HasLeaderboards { get { return true; } }

		public void UnlockAchievement(string achievement)
		{
			Unlocked.Add(achievement);
		}

		public void IncrementAchievement(string achievementId, int steps)
		{
			int made;
			Steps.TryGetValue(achievementId, out made);
			Steps[achievementId] = made + steps;
		}

		public void UpdateLeaderboard(string leaderboardId, long score)
		{
			long best;
			if (!Scores.TryGetValue(leaderboardId, out best) || score > best)
			{
				Scores[leaderboardId] = score;
			}
		}

		public void ShowAchievementOverlay()
		{
			Log.Info("GooglePlayService", "Achievements: " + string.Join(", ", Unlocked));
		}

		public void ShowLeaderboardOverlay(string leaderboardId)
		{
			long best;
			Scores.TryGetValue(leaderboardId, out best);
			Log.Info("GooglePlayService", "Leaderboard " + leaderboardId + ": best score " + best);
		}
	}
}
