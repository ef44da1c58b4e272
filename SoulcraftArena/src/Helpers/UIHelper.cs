using System;
using System.Collections.Generic;
using SoulcraftArena.UI.Buttons;

namespace SoulcraftArena.Helpers
{
    /// <summary>
    /// Helper class providing some essential UI functionality
    /// </summary>
    public class UIHelper
    {
        /// <summary>
        /// Gets the next available (enabled and visible) button
        /// </summary>
        /// <returns>index of the next available button in the list</returns>
        /// <param name="buttonBar">button bar in which to search for the next available button</param>
        /// <param name="startIndex">start index.</param>
        public static int GetNextAvailableButton(List<ActionButton> buttonBar, int startIndex = 0)
        {
            // Clamping makes a start index past the end begin at the last button instead of
            // throwing. An empty bar gives -1 here, so the loop ends at once and -1 is returned.
            int initIndex = Math.Min(startIndex, buttonBar.Count - 1);
            var callRecursevly = false;
            while (buttonBar.Count > 0 && initIndex < buttonBar.Count)
            {
                var button = buttonBar[initIndex];
                if (IsButtonAvailable(buttonBar[initIndex]))
                {
                    break;
                }
                initIndex++;
                if (initIndex == buttonBar.Count)
                {
                    // One full wrap to index 0 is allowed. If a second pass also finds nothing,
                    // the last index is returned rather than looping forever.
                    if (!callRecursevly)
                    {
                        callRecursevly = true;
                        initIndex = 0;
                    }
                    else
                    {
                        // With no button available at all, the caller gets the last index, and
                        // that button may itself be unusable.
                        initIndex = buttonBar.Count - 1;
                        break;
                    }
                }
            }
            return initIndex;
        }
        /// <summary>
        /// Gets the previous available (enabled and visible) button.
        /// </summary>
        /// <returns>The previous available button.</returns>
        /// <param name="buttonBar">Button bar.</param>
        /// <param name="startIndex">Start index.</param>
        public static int GetPreviousAvailableButton(List<ActionButton> buttonBar, int startIndex = 0)
        {
            // The modulo wraps a start index past the end back into range. A negative start index
            // stays negative after %, and Max pins it to 0. An empty bar throws
            // DivideByZeroException here.
            int initIndex = Math.Max(0, startIndex % buttonBar.Count);
            var callRecursevly = false;
            while (initIndex > -1)
            {
                var button = buttonBar[initIndex];
                if (IsButtonAvailable(buttonBar[initIndex]))
                {
                    break;
                }
                initIndex--;
                if (initIndex == -1)
                {
                    // Only one wrap to the end of the bar is allowed, so a bar with no available
                    // button cannot spin forever.
                    if (!callRecursevly)
                    {
                        callRecursevly = true;
                        initIndex = buttonBar.Count - 1;
                    }
                    else
                    {
                        // When nothing is available, the start index is returned unwrapped, so it
                        // can lie outside the bar if it was past the end.
                        initIndex = Math.Max(startIndex, 0);
                        break;
                    }
                }
            }
            return initIndex;
        }
        private static bool IsButtonAvailable(ActionButton button)
        {
            var availableButton = true;
            if (button != null)
            {
                availableButton = button.Visible;
                availableButton &= button.Enable;
                // While a highlight list is set, only highlighted buttons count as available,
                // which confines navigation to them. A null list means no restriction.
                availableButton &= Delta.UserInterface.Base.BaseElement.HighlightElements == null || Delta.UserInterface.Base.BaseElement.HighlightElements.Contains(button);
            }
            else
            {
                availableButton = false;
            }
            return availableButton;
        }

        /// <summary>
        /// Method needed to overhaul the level circle image so that the level label is readable and the 
        /// progress of the player is visible to the player.
        /// </summary>
        /// <param name="level">Level of the player</param>
        /// <param name="playerXp">Xp of the player</param>
        /// <param name="levelLabel">Level label.</param>
        public static void SetupLevelCircle(int level, int playerXp, ref Delta.UserInterface.Controls.Label levelLabel)
        {
            if(levelLabel != null)
            {
                // Levels of 0 or below show "?" with a full circle, and the xp table is never
                // consulted for them.
                if(level > 0)
                {
                    var xpToNextLevel = UnitHelper.GetXpToNextLevel(level);
                    // For example, level 3 needs 160 xp, so 40 xp gives 0.25. This is a float
                    // division, so a zero divisor gives infinity rather than throwing.
                    var percentage = (float)playerXp / xpToNextLevel;
                    levelLabel.Text = level.ToString();
                    levelLabel.DefaultMaterial.Name = GetCircleMaterialName(percentage);
                }
                else
                {
                    levelLabel.Text = "?";
                    levelLabel.DefaultMaterial.Name = GetCircleMaterialName(1);
                }
            }
        }
        /// <summary>
        /// Gets the matrial name of the nearest circle progress material image.
        /// </summary>
        /// <returns>The circle material name.</returns>
        /// <param name="percentage">Percentage.</param>
        public static string GetCircleMaterialName(float percentage)
        {
            // Clamping keeps xp above the threshold from pointing at a missing image.
            percentage = Delta.Utilities.Helpers.MathHelper.Clamp(percentage, 0, 1);
            // Maps 0..1 onto the 16 images 01..16. For example, 0.25 gives 1 + 3 = 4, so the name
            // is "Circleprogress04". Only exactly 1.0 reaches 16.
            int progress = 1 + (int)(percentage * 15);
            return "Circleprogress" + progress.ToString("00");
        }
    }
}
