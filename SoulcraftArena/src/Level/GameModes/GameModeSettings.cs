/*
 * Holds the game mode's tunable values in arrays indexed by enum ordinal: floats per
 * GameModeScaleProperties, bools per GameModeFlagProperties, and per-property arrays of longs,
 * floats and types for the list enums. The constructor sizes each array from its enum's name
 * count. ResetToDefaultValues fills in defaults by raw index, and the GetStat overloads read a
 * slot by casting the enum to int. Adding or reordering enum members changes which property each
 * hard-coded default lands on.
 */
using System;

namespace SoulcraftArena.Level.GameModes
{
    public class GameModeSettings
    {
        /// <summary>
        /// The outer arrays are sized in the constructor, and each inner array stays null until
        /// assigned, which ResetToDefaultValues does only for some slots.
        /// </summary>
        public System.Type[][] TypeListSettings;
        public long[][] LongListSettings;
        public float[][] FloatListSettings;

        #region Public Constructors

        public GameModeSettings()
        {
            // One slot per enum name, so each declared member has an index, provided the enum
            // values run from 0 upward as the casts in GetStat assume.
            StatValues = new float[Enum.GetNames(typeof(GameModeScaleProperties)).Length];
            SettingValues = new bool[Enum.GetNames(typeof(GameModeFlagProperties)).Length];
            TypeListSettings = new System.Type[Enum.GetNames(typeof(GameModeTypeListProperties)).Length][];
            LongListSettings = new long[Enum.GetNames(typeof(GameModeLongListProperties)).Length][];
            FloatListSettings = new float[Enum.GetNames(typeof(GameModeFloatListProperties)).Length][];
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Must run before the list getters are used, since the constructor leaves every list slot
        /// null.
        /// </summary>
        public void ResetToDefaultValues()
        {
            // Scale values
            StatValues[0] = 1.0f;
            StatValues[1] = 10.0f;
            StatValues[2] = 0.0f;
            StatValues[3] = 60.0f;
            StatValues[4] = 1.0f;

            StatValues[5] = 0.0f;
            StatValues[6] = 60.0f;
            StatValues[7] = 0.0f;

            StatValues[8] = 60.0f;
            StatValues[9] = 1.0f;

            StatValues[10] = 5.0f;
            StatValues[11] = 1.0f;

            // Indices 12 and 13 are not assigned here, so they keep their current value, which is
            // 0 after construction.
            StatValues[14] = 5.0f;
            StatValues[15] = 0.0f;
            StatValues[16] = 1.0f;
            StatValues[17] = 1.0f;
            StatValues[18] = 0.0f;

            StatValues[19] = 1.0f;
            StatValues[20] = 1.0f;
            StatValues[21] = 0.0f;
            StatValues[22] = 1.0f;
            StatValues[23] = 1.0f;
            StatValues[24] = 0.0f;
            StatValues[25] = 60.0f;

            StatValues[26] = 0.0f;
            StatValues[27] = 0.0f;
            StatValues[28] = 0.0f;
            StatValues[29] = 0.0f;
            StatValues[30] = 0.0f;
            StatValues[31] = 0.0f;
            StatValues[32] = 0.0f;

            StatValues[33] = 2.0f;
            StatValues[34] = 10.0f;
            StatValues[35] = 2.0f;

            // Indices 36 and 37 are likewise skipped and keep their current value.
            StatValues[38] = 15.0f;
            StatValues[39] = 360.0f;
            StatValues[40] = 540.0f;
            StatValues[41] = 780.0f;
            StatValues[42] = 900.0f;

            StatValues[43] = 0.0f;
            StatValues[44] = 0.0f;
            StatValues[45] = 0.0f;
            StatValues[46] = 0.0f;
            StatValues[47] = 0.0f;
            StatValues[48] = 0.0f;

            StatValues[49] = 20.0f;
            StatValues[50] = 200.0f;
            StatValues[51] = 1.0f;

            StatValues[52] = 2.0f;
            StatValues[53] = 1.0f;
            StatValues[54] = 1.0f;
            StatValues[55] = 1.0f;
            StatValues[56] = 1.3f;

            StatValues[57] = 1.0f;
            StatValues[58] = 1.0f;
            StatValues[59] = 1.0f;
            StatValues[60] = 1.0f;
            StatValues[61] = 1.0f;
            StatValues[62] = 1.0f;
            StatValues[63] = 1.0f;
            StatValues[64] = 1.0f;

            StatValues[65] = 1.5f;
            StatValues[66] = 1.0f;
            StatValues[67] = 1.0f;

            // Flag values
            SettingValues[0] = false;
            SettingValues[1] = false;
            SettingValues[2] = false;
            SettingValues[3] = false;
            SettingValues[4] = false;
            SettingValues[5] = false;
            SettingValues[6] = false;
            SettingValues[7] = false;
            SettingValues[8] = false;
            // Slots 9 and 12 are the only flags that default to true.
            SettingValues[9] = true;
            SettingValues[10] = false;
            SettingValues[11] = false;
            SettingValues[12] = true;

            // Long list
            LongListSettings[0] = new long[11] { 0, 0, 90, 188, 290, 420, 620, 920, 1340, 1880, 2440 };

            // Float list
            FloatListSettings[0] = new float[11] { 0.5f, 0.5f, 0.5f, 0.5f, 0.5f, 0.5f, 0.5f, 0.5f, 0.5f, 0.5f, 0.5f };

            // Type-list slots 0 to 3 default to null, so GetStat for those properties returns null
            // until something assigns a list.
            TypeListSettings[0] = null;
            TypeListSettings[1] = null;
            TypeListSettings[2] = null;
            TypeListSettings[3] = null;
        }

        public float GetStat(GameModeScaleProperties value)
        {
            // An enum value outside the array's range throws IndexOutOfRangeException.
            return StatValues[(int)value];
        }

        public bool GetStat(GameModeFlagProperties value)
        {
            return SettingValues[(int)value];
        }

        public long[] GetStat(GameModeLongListProperties value)
        {
            // Returns the stored array itself, not a copy, so changing its elements changes the
            // setting.
            return LongListSettings[(int)value];
        }

        public Type[] GetStat(GameModeTypeListProperties value)
        {
            return TypeListSettings[(int)value];
        }

        public float[] GetStat(GameModeFloatListProperties value)
        {
            return FloatListSettings[(int)value];
        }

        #endregion

        #region Properties

        /// <summary>
        /// Subclasses may replace these arrays through the protected setters, and GetStat reads
        /// whichever array is current.
        /// </summary>
        public float[] StatValues { get; protected set; }
        public bool[] SettingValues { get; protected set; }

        #endregion
    }
}
