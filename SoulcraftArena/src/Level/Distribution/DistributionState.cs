/*
 * Holds the running experience, soul and gold totals per unit and per team, and converts
 * experience into a level using the game mode's XP table. BaseDistributor creates, resets and
 * serializes it. Team totals are arrays indexed by the integer value of UnitTeam.
 */
using System;
using System.Collections.Generic;
using SoulcraftArena.Entities.Units;
using SoulcraftArena.Level.GameModes;

namespace SoulcraftArena.Level.Distribution
{
    public class DistributionState
    {
        #region Private Fields

        private readonly BaseGameMode gameMode;

        #endregion

        #region Properties

        public Dictionary<BaseUnit, int> UnitExpList { get; set; }
        public Dictionary<BaseUnit, int> UnitSoulList { get; set; }
        public Dictionary<BaseUnit, int> UnitGoldList { get; set; }

        public int[] TeamExp { get; set; }
        public int[] TeamSoul { get; set; }
        public int[] TeamGold { get; set; }

        #endregion

        #region Public Constructors

        public DistributionState() : this(null)
        {
        }

        /// <summary>
        /// The team arrays get one slot per UnitTeam name. A null game mode, as the parameterless
        /// constructor passes, leaves level lookups without an XP table.
        /// </summary>
        public DistributionState(BaseGameMode setGameMode)
        {
            gameMode = setGameMode;
            UnitExpList = new Dictionary<BaseUnit, int>();
            UnitSoulList = new Dictionary<BaseUnit, int>();
            UnitGoldList = new Dictionary<BaseUnit, int>();
            TeamExp = new int[Enum.GetNames(typeof (UnitTeam)).Length];
            TeamSoul = new int[Enum.GetNames(typeof (UnitTeam)).Length];
            TeamGold = new int[Enum.GetNames(typeof (UnitTeam)).Length];
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Zeroes all three team arrays in one loop, relying on them sharing the length the
        /// constructor gives them.
        /// </summary>
        public void Reset()
        {
            UnitExpList.Clear();
            UnitSoulList.Clear();
            UnitGoldList.Clear();

            for (int i = 0; i < TeamExp.Length; i++)
            {
                TeamExp[i] = 0;
                TeamSoul[i] = 0;
                TeamGold[i] = 0;
            }
        }

        /// <summary>
        /// Returns the index before the first threshold that exp falls below, or Length - 2 when
        /// exp reaches every threshold. With thresholds {0, 0, 90, 188}: exp 100 stops at 188
        /// (index 3) and gives 2, exp 0 stops at 90 and gives 1, and exp 500 gives 4 - 2 = 2.
        /// </summary>
        public int GetLevel(float exp)
        {
            for (int i = 0; i < gameMode.XPTable.Length; i++)
            {
                if (exp < gameMode.XPTable[i])
                    return i - 1;
            }

            return gameMode.XPTable.Length - 2;
        }

        /// <summary>
        /// A unit never added reports level 0 without consulting the table.
        /// </summary>
        public int GetLevel(BaseUnit unit)
        {
            return !UnitExpList.ContainsKey(unit) ? 0 : GetLevel(UnitExpList[unit]);
        }

        public int GetTeamLevel(UnitTeam team)
        {
            return GetLevel(TeamExp[(int)team]);
        }

        #endregion
    }
}
