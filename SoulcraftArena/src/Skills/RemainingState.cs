/*
 * Holds a skill's timers in seconds, from prepare time to animation duration; most are hidden from
 * property grids by Browsable(false), while skill lifetime and combo lifetime stay visible.
 */
using System.ComponentModel;

namespace SoulcraftArena.Skills
{
    /// <summary>
    /// Contains remaining time informations for the skill.
    /// </summary>
    public class RemainingState
    {
        #region Properties (Seconds)
        [Browsable(false)]
        public float RemainingPrepareTime { get; set; }
        [Browsable(false)]
        public float RemainingDuration { get; set; }
        [Browsable(false)]
        public float RemainingMaxCooldown { get; set; }
        [Browsable(false)]
        public float RemainingCooldown { get; set; }
        public float RemainingSkillLifetime { get; set; }
        public float RemainingComboLifeTime { get; set; }
        [Browsable(false)]
        public float RemainingAnimationDuration { get; set; }
        #endregion

        public RemainingState()
        {
            RemainingCooldown = 0;
        }

        /// <summary>
        /// Sets remaining values back to their initial state.
        /// </summary>
        public void Reset()
        {
            // Zeroes all seven timers, including those the constructor leaves at the float default
            // of 0, so a reused state starts like a new one.
            RemainingPrepareTime = 0;
            RemainingDuration = 0;
            RemainingMaxCooldown = 0;
            RemainingCooldown = 0;
            RemainingSkillLifetime = 0;
            RemainingComboLifeTime = 0;
            RemainingAnimationDuration = 0;
        }
    }
}
