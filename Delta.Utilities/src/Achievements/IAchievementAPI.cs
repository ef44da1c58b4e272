/*
 * Contract for platform achievement and leaderboard calls: unlocking or stepping achievements,
 * posting scores, showing overlays, and reporting supported features.
 */
namespace Delta.Utilities.Achievements
{
	public interface IAchievementAPI
	{
		void UnlockAchievement(string achievement);
		void IncrementAchievement(string achievementId, int steps);
		void ShowAchievementOverlay();

		void UpdateLeaderboard(string leaderboardId, long score);
		void ShowLeaderboardOverlay(string leaderboardId);

		bool NeedsAchievementPage { get; }
		bool HasLeaderboards { get; }
	}
}
