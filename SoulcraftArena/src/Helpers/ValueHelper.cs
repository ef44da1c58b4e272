/*
 * Static helpers for display and lookup. They shorten large numbers with suffixes, look up a
 * scaling factor by winning streak, turn seconds into clock text, name and enable matchmaking
 * modes, and sort scaling stats into groups. The methods share no state except the streak table,
 * which is built on first read and kept for later calls.
 */
using Delta.UserInterface;
using Delta.UserInterface.I18n;
using Delta.Utilities.Datatypes;
using SoulcraftArena.Entities.Units;
using SoulcraftArena.GameTracking.Events;
using SoulcraftArena.Helpers.Feedback;
using SoulcraftArena.Multiplayer;
using SoulcraftArena.UI.Scenes;
using SoulcraftArenaServerDatatypes;

namespace SoulcraftArena.Helpers
{
    public class ValueHelper
    {
        /// <summary>
        /// Simple string format for really big numbers
        /// Formats the value to a string that can be displayed in the
        /// game UI without taking up too much space, because large
        /// numbers are reformatted with postfixes and can be recognize
        /// easily by the player
        /// </summary>
        /// <param name="value">original value</param>
        /// <param name="maxThousandBlocks">maximum thousand blocks (e.g. 1 or 1.000, 1.000.000 has already two blocks) to show</param>
        /// <returns>the string formatted to a nicely readable value or the original value if the value does not require a postfix</returns>
        private static string[] SuffixStrings = new string[] { " K", " M", " G", " T", " P", " E", " Z", " Y" };

        /// <summary>
        /// Shortens a number by cutting whole groups of three trailing digits and adding the suffix
        /// that matches how many groups were cut. The kept digits never exceed maxChars, and
        /// numbers that already fit are returned unchanged.
        /// </summary>
        public static string GetValue(long value, int maxThousandBlocks)
        {
            // Example: value 1234567 with maxThousandBlocks 2 gives maxChars 5, length 7,
            // charCount 2 and phase 1, so the result is "1234 K". With maxThousandBlocks 1,
            // maxChars is 2, charCount is 5, phase is 2 and the result is "1 M".
            int maxChars = maxThousandBlocks * 3 - 1;
            string valueString = value.ToString();
            int charCountValue = valueString.Length;
            int charCount = charCountValue - maxChars;
            if (charCount > 0)
            {
                // phase is charCount divided by three and rounded up, which is the number of
                // three-digit groups that must be dropped so the rest fits. It also picks the
                // suffix: 1 gives " K", 2 gives " M".
                int phase = (charCount - 1) / 3 + 1;//3 = length of thousand blocks
                return valueString.Substring(0, charCountValue - phase * 3) + SuffixStrings[phase - 1];
            }
            else
                return value.ToString();
        }

        public const int WinningStreakCount = 40;
        private static float[] winningStreakScaler = null;
        public static float[] WinningStreakScaler
        {
            get
            {
                // The table is built lazily on first access. It holds exactly WinningStreakCount
                // (40) entries rising from 0.15 to 1, so the clamped index in
                // GetWinningStreakScalerValue always finds an entry.
                if (winningStreakScaler == null)
                {
                    winningStreakScaler = new float[]
                    {
                        0.15f, 0.275f, 0.375f, 0.45f, 0.50f, 0.525f, 0.55f, 0.575f, 0.60f, 0.625f, 0.65f, 0.675f, 0.70f, 0.725f, 0.75f, 0.76f, 0.77f, 0.78f, 0.79f, 0.80f, 0.81f, 0.82f, 0.83f, 0.84f, 0.85f, 0.86f, 0.87f, 0.88f, 0.89f, 0.9f, 0.91f, 0.92f, 0.93f, 0.94f, 0.95f, 0.96f, 0.97f, 0.98f, 0.99f, 1f,
                    };
                }
                return winningStreakScaler;
            }
        }

        public static float GetWinningStreakScalerValue(int winningStreakCount)
        {
            // Streaks of 40 or more all read the last entry, 1.
            if (winningStreakCount >= WinningStreakCount)
                winningStreakCount = WinningStreakCount - 1;
            return WinningStreakScaler[winningStreakCount];
        }

        public static readonly Color Color_Gold = new Color(1f, 0.69f, 0.0f, 1f);

        public static string SecondsToTime(int totalSeconds)
        {
            // Minutes are taken modulo 60 because whole hours are split off separately. For
            // example, 3725 gives 1 hour, 2 minutes and 5 seconds, shown as "1:02:05"; 125 gives
            // "2:05", and 45 gives "45".
            int seconds = totalSeconds % 60;
            int minutes = totalSeconds / 60 % 60;
            int hours = totalSeconds / 3600;
            if (hours > 0)
            {
                string arg1 = seconds < 10 ? "0" + seconds : seconds.ToString();
                string arg2 = minutes < 10 ? "0" + minutes : minutes.ToString();
                return hours + ":" + arg2 + ":" + arg1;
            }
            if (minutes > 0)
            {
                string arg1 = seconds < 10 ? "0" + seconds : seconds.ToString();
                return minutes + ":" + arg1;
            }
            return seconds.ToString();
        }

        public static string SecondsToTimeLong(int totalSeconds)
        {
            // Always shows zero minutes and pads the seconds to two digits, so 7 becomes "00:07";
            // the value is not split into minutes.
            return "00:" + (totalSeconds < 10 ? "0" + totalSeconds : totalSeconds.ToString());
        }

        public static string GetStringFromGameMode(MatchmakingGameMode gameMode)
        {
            switch (gameMode)
            {
                case MatchmakingGameMode.Mode1v1:
                    return Localization.Get("gamemode_1v1");
                case MatchmakingGameMode.Mode2v2:
                    return Localization.Get("gamemode_2v2");
                case MatchmakingGameMode.Mode3v3:
                    return Localization.Get("gamemode_3v3");
                case MatchmakingGameMode.Mode4v4:
                    return Localization.Get("gamemode_4v4");
                case MatchmakingGameMode.Offline_Lane:
                    return Localization.Get("gamemode_lane_offline");
                case MatchmakingGameMode.Mode2v2TVServerOnly:
                    // Replace swaps every '2' in the localized text for '3', so a label reading
                    // 2v2 becomes 3v3. The cases below use the same approach with '4' to '5'.
                    return Localization.Get("gamemode_quickplay2v2").Replace("2", "3") + " TV Mode Server";
                case MatchmakingGameMode.Mode2v2TVClientOnly:
                    return Localization.Get("gamemode_quickplay2v2").Replace("2", "3") + " TV Remote Client (start server first)";
                case MatchmakingGameMode.Mode4v4_Silver:
                    return Localization.Get("gamemode_quickplay4v4").Replace("4", "5") + " Diamond Players only (level 15+)";


                case MatchmakingGameMode.Mode2v2_Gold:
                    return Localization.Get("gamemode_quickplay2v2").Replace("2", "3");
                case MatchmakingGameMode.Mode4v4_Gold:
                    return Localization.Get("gamemode_quickplay4v4").Replace("4", "5");
                case MatchmakingGameMode.Mode2v2Newbie:
                    return Localization.Get("gamemode_quickplay2v2") + " Training Mode (less than level 5 only)";
            }
            // Any mode without a case here gets an empty label.
            return "";
        }

        public static bool IsGameModeEnabled(MatchmakingGameMode gameMode)
        {
            // The Silver and Gold 4v4 modes are enabled only when Setup.PreloadAllAtStart is set;
            // every other mode is always enabled.
            return (Setup.PreloadAllAtStart || (gameMode != MatchmakingGameMode.Mode4v4_Silver && gameMode != MatchmakingGameMode.Mode4v4_Gold));
        }

        /// <summary>
        /// Chooses the group from the stat's StatType alone; no other field of the stat is read.
        /// </summary>
        public static StatGroup GetStatGroupForScalingStat(ScalingStat stat)
        {
            switch (stat.StatType)
            {
                case StatType.Damage:
                case StatType.DamagePenetration:
                case StatType.DamagePenetrationPercentual:
                case StatType.MinionExtraDamage:
                case StatType.DamageReflection:
                case StatType.DamageReflectionPercentual:
                    return StatGroup.Damage;
                case StatType.Health:
                case StatType.DamageBlock:
                case StatType.DamageResistance:
                case StatType.MinionDamageBlock:
                case StatType.MinionDamageResistance:
                case StatType.DamageReduction:
                    return StatGroup.Tank;
                case StatType.HealthRegen:
                case StatType.OutOfCombatHealthRegen:
                case StatType.DamageLifeSteal:
                case StatType.OutOfCombatEnergyRegen:
                    return StatGroup.Regeneration;
                case StatType.Energy:
                case StatType.EnergyRegen:
                case StatType.CooldownReduction:
                case StatType.TitanCooldownReduction:
                case StatType.ActiveItemCooldownReduction:
                case StatType.MovementSpeed:
                case StatType.Tenacity:
                case StatType.ForceDecrease:
                case StatType.DeathTimeReduction:
                case StatType.ExtraExperience:
                case StatType.PickupRange:
                case StatType.DamageToEnergy:
                case StatType.DamageToEnergyPercentual:
                case StatType.DropSouls:
                case StatType.GrantXP:
                case StatType.MeshScale:
                case StatType.BonusSoul:
                case StatType.TurnSpeed:
                case StatType.ProjectileSpeedIncrease:
                case StatType.PhysicsRadius:
                case StatType.Intimidation:
                case StatType.ViewRadius:
                case StatType.SlowAmount:
                    return StatGroup.Utility;
            }
            // Stat types not listed above fall into Utility as well.
            return StatGroup.Utility;
        }
    }
}
