using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using SoulcraftArena.Multiplayer;
using Delta.Utilities.Achievements;
using Delta.Platforms.MonoDroid.PlayServices;

namespace SoulcraftArena.Engine.Achievements
{
    /// <summary>
    /// Achievementmanager, let's you trigger achievements and leaderbord stuff etc.
    /// </summary>
    public class AchievementManager
    {
        /// <summary>
        /// Only one single instance of achievement api will be active at a time, but both APIs will get called whenever an achievement is triggered.
        /// Because of that, both must be implemented in exactly the same way.
        /// </summary>
        public static IAchievementAPI achievementAPI;

        /// <summary>
        /// Registered APIs keyed by type; stays null until the first AddAPI call, so every loop
        /// over it below throws before then.
        /// </summary>
        private static Dictionary<AchievementAPIType, IAchievementAPI> allAPIs;

        /// <summary>
        /// Brings up the achievement overlay of the active API
        /// </summary>
        public static void ShowAchievementOverlay()
        {
            // Throws when SetActiveAPI was never called or named a type that was not added, since
            // achievementAPI is then null.
            achievementAPI.ShowAchievementOverlay();
        }

        /// <summary>
        /// Brings up the leaderboard overlay of the active API
        /// </summary>
        /// <param name="leaderboardId">The id of the leaderboard that should be shown (advised to implement enums)</param>
        public static void ShowLeaderboardOverlay(string leaderboardId)
        {
            achievementAPI.ShowLeaderboardOverlay(leaderboardId);
        }

        /// <summary>
        /// Adds an Achievement API, only one achievement API can be used at once. You can switch between the different APIs you add.
        /// </summary>
        /// <param name="apiType">The Type of API you want to add</param>
        public static void AddAPI(AchievementAPIType apiType)
        {
            // Created lazily so AddAPI can be called before any other setup.
            if (allAPIs == null)
                allAPIs = new Dictionary<AchievementAPIType, IAchievementAPI>();

            // Adding the same type twice keeps the first instance; an unknown enum value falls
            // through the switch and adds nothing.
            if (allAPIs.ContainsKey(apiType))
                return;

			switch (apiType)
			{
				case AchievementAPIType.Google:
					allAPIs.Add(apiType, new GooglePlayService());
					break;
				case AchievementAPIType.SoulCraft:
					allAPIs.Add(apiType, new SoulcraftAchievementAPI());
					break;
			}
        }

        /// <summary>
        /// Sets the current achievement API to use.
        /// </summary>
        /// <param name="apiType">The type of API to set as the current one</param>
        public static void SetActiveAPI(AchievementAPIType apiType)
        {
            // TryGetValue writes null into achievementAPI when the type was not added, so asking
            // for an unknown type clears the active API.
            allAPIs.TryGetValue(apiType, out achievementAPI);
        }

        /// <summary>
        /// Method to retrieve the added APIs as a list of enums
        /// </summary>
        /// <returns>A list of AchievementAPIType, each added API has an enum representation</returns>
        public static List<AchievementAPIType> GetAvailableAchievementAPITypes()
        {
            List<AchievementAPIType> availableApis = new List<AchievementAPIType>();

            // Order follows the dictionary's enumeration, not the order the types were added.
            foreach (KeyValuePair<AchievementAPIType, IAchievementAPI> api in allAPIs)
            {
                availableApis.Add(api.Key);
            }

            return availableApis;
        }

		/// <summary>
		/// Method to trigger a level achievement
		/// </summary>
		/// <param name="currentLevel">The level the player has reached</param>
		public static void CheckLevelAchievements(int currentLevel)
		{
			// Every added API is updated, not only the active one.
			foreach (KeyValuePair<AchievementAPIType, IAchievementAPI> api in allAPIs)
			{
				// Thresholds are checked independently, so a level of 50 unlocks Toddler, Junior,
				// Apprentice, Senior and Expert in one call; an API must tolerate repeated unlocks
				// because this runs again on each level check.
				if (currentLevel >= 3)
				{
					api.Value.UnlockAchievement(SoulcraftAchievements.Level_Toddler.ToString());
				}
				if (currentLevel >= 10)
				{
					api.Value.UnlockAchievement(SoulcraftAchievements.Level_Junior.ToString());
				}
				if (currentLevel >= 20)
				{
					api.Value.UnlockAchievement(SoulcraftAchievements.Level_Apprentice.ToString());
				}
				if (currentLevel >= 30)
				{
					api.Value.UnlockAchievement(SoulcraftAchievements.Level_Senior.ToString());
				}
				if (currentLevel >= 50)
				{
					api.Value.UnlockAchievement(SoulcraftAchievements.Level_Expert.ToString());
				}
				if (currentLevel >= 100)
				{
					api.Value.UnlockAchievement(SoulcraftAchievements.Level_Master.ToString());
				}
				if (currentLevel >= 200)
				{
					api.Value.UnlockAchievement(SoulcraftAchievements.Level_Veteran.ToString());
				}
				if (currentLevel >= 500)
				{
					api.Value.UnlockAchievement(SoulcraftAchievements.Level_Professional.ToString());
				}
				if (currentLevel >= 1000)
				{
					api.Value.UnlockAchievement(SoulcraftAchievements.Level_Immortal.ToString());
				}
			}
		}

		/// <summary>
		/// Method to trigger a wins achievement
		/// </summary>
		/// <param name="addWins">Number of wins player got for achievement triggering</param>
		public static void CheckNumberOfWinsAchievements(int addWins)
		{
			foreach (KeyValuePair<AchievementAPIType, IAchievementAPI> api in allAPIs)
			{
				// The same delta goes to every win tier; each tier's own target lives in the API,
				// so a value of 0 or a negative value is passed on unchanged.
				api.Value.IncrementAchievement(SoulcraftAchievements.Wins_FirstWin.ToString(), addWins);
				api.Value.IncrementAchievement(SoulcraftAchievements.Wins_Winner.ToString(), addWins);
				api.Value.IncrementAchievement(SoulcraftAchievements.Wins_Champion.ToString(), addWins);
				api.Value.IncrementAchievement(SoulcraftAchievements.Wins_Legend.ToString(), addWins);
			}
		}

		/// <summary>
		/// Method to trigger a killing achievement
		/// </summary>
		/// <param name="addKills">Number of Kills player got for achievement triggering</param>
		public static void CheckNumberOfKillsAchievements(int addKills)
		{
			foreach (KeyValuePair<AchievementAPIType, IAchievementAPI> api in allAPIs)
			{
				// The same delta goes to every kill tier, as with wins.
				api.Value.IncrementAchievement(SoulcraftAchievements.Kills_Rampage.ToString(), addKills);
				api.Value.IncrementAchievement(SoulcraftAchievements.Kills_Carnage.ToString(), addKills);
				api.Value.IncrementAchievement(SoulcraftAchievements.Kills_Massacre.ToString(), addKills);
				api.Value.IncrementAchievement(SoulcraftAchievements.Kills_Bloodbath.ToString(), addKills);
			}
		}

        /// <summary>
        /// Method to update all leaderboards at once
        /// </summary>
        /// <param name="userInfo">The user info object</param>
        public static void UpdateLeaderboards(UserInfo userInfo)
        {
            // Reference comparison: only the local player's own UserInfo object reaches the
            // leaderboards, any other instance is ignored.
            if (userInfo != Program.RootScene.UserInfo)
                return;

            UpdateLeaderboardIfAllowed(SoulcraftLeaderboard.AccountLevel, userInfo.AccountLevel);
        }

        public static bool AchievementPageRequired()
        {
            // False when no API is active, so this never throws.
            return achievementAPI != null && achievementAPI.NeedsAchievementPage;
        }

        private static void UpdateLeaderboardIfAllowed(SoulcraftLeaderboard leaderboardId, long score)
        {
            foreach (KeyValuePair<AchievementAPIType, IAchievementAPI> api in allAPIs)
            {
                // APIs without leaderboards are skipped instead of being called.
                if (api.Value.HasLeaderboards)
                    api.Value.UpdateLeaderboard(leaderboardId.ToString(), score);
            }
        }
    }
}
