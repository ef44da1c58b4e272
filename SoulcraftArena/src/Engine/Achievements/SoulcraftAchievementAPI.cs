using System;
using System.Collections.Generic;
using System.Linq;
using SoulcraftArena.Effects;
using Delta.UserInterface.Base;
using Delta.Rendering.Basics.Materials;
using Delta.Utilities.Datatypes;
using Delta.UserInterface;
using Delta.Engine;
using Delta.UserInterface.LayoutProperties;
using SoulcraftArena.UI.Controls;
using Delta.Rendering.Effects;
using Delta.Rendering.IntermediateRepresentations.Elements.Models;
using Delta.Rendering.Basics.Models;
using Delta.Rendering;
using Delta.Rendering.BaseClasses;
using Delta.Utilities.Achievements;

namespace SoulcraftArena.Engine.Achievements
{
    /// <summary>
    /// The game's own achievement API, keeps track of the achievements already unlocked
    /// </summary>
    public class SoulcraftAchievementAPI : IAchievementAPI
    {
        /// <summary>
        /// Never assigned in this class, so Draw only renders when it is set elsewhere.
        /// </summary>
        private IngameMessageEffect achievementEffect;
        /// <summary>
        /// Names already unlocked this session, held in memory only; created lazily on the first
        /// unlock.
        /// </summary>
        private List<string> alreadyDisplayedAchievements;

        /// <summary>
        /// Unlocks a given achievement
        /// </summary>
        /// <param name="achievement">The Achievement that should be unlocked</param>
        public void UnlockAchievement(string achievement)
        {
            // Lazy creation lets unlocks arrive before any other call.
            if (alreadyDisplayedAchievements == null)
            {
                alreadyDisplayedAchievements = new List<string>();
            }
            // Duplicate unlocks return early, so each name is stored once however often the level
            // checks repeat it.
            if (alreadyDisplayedAchievements.Contains(achievement))
                return;
            alreadyDisplayedAchievements.Add(achievement);
        }

        /// <summary>
        /// Updates the progress of a step achievement
        /// </summary>
        /// <param name="achievement">The Achievement that should be update</param>
        /// <param name="progressPercent">Percent of achievement</param>
        public void UpdateAchievement(string achievement, float progressPercent)
        {
            // progressPercent is a fraction: 1.0 gives 100 and unlocks. The exact float compare
            // means a value such as 0.999 does not unlock, while anything above 1 is clamped to
            // 100 and does.
            if (Math.Min(progressPercent * 100, 100) == 100)
            {
                UnlockAchievement(achievement);

                // UnlockAchievement has already recorded the name, so from here on Contains is
                // true and this block returns.
                if (alreadyDisplayedAchievements == null)
                {
                    alreadyDisplayedAchievements = new List<string>();
                }
                if (alreadyDisplayedAchievements.Contains(achievement))
                    return;
                alreadyDisplayedAchievements.Add(achievement);
            }
        }

        /// <summary>
        /// Increments the status of a certain achievement with the given steps
        /// </summary>
        /// <param name="achievementId">The Achievement that should be incremented</param>
        /// <param name="steps">The amount of steps that should be added</param>
        public void IncrementAchievement(string achievementId, int steps)
        {
        }

        /// <summary>
        /// Brings up the achievemnt overlay
        /// </summary>
        public void ShowAchievementOverlay()
        {
        }

		/// <summary>
		/// Draws the Soulcraft Achievement
		/// </summary>
		public void Draw()
		{
			if (achievementEffect != null)
			{
				achievementEffect.UpdateAndRender();
			}
		}

        /// <summary>
        /// Updates the score of the given leaderboard
        /// </summary>
        /// <param name="leaderboardId">The leaderboard to update</param>
        /// <param name="score">The new score to display</param>
        public void UpdateLeaderboard(string leaderboardId, long score)
        {
        }

        /// <summary>
        /// Brings up the leaderboard overlay
        /// </summary>
        /// <param name="leaderboardId">The leadboard id to show in the overlay</param>
        public void ShowLeaderboardOverlay(string leaderboardId)
        {
        }

        /// <summary>
        /// False, so AchievementPageRequired reports no page while this API is active.
        /// </summary>
        public bool NeedsAchievementPage { get { return false; } }

        /// <summary>
        /// False, so UpdateLeaderboardIfAllowed never calls this API.
        /// </summary>
        public bool HasLeaderboards { get { return false; } }
    }
}
