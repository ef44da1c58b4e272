/*
 * Holds a list of units and orders groups so that larger groups sort first.
 */
using System;
using System.Collections.Generic;

namespace SoulcraftArena.Entities.Units
{
    [Android.Runtime.Preserve(AllMembers = true)]
    public class UnitGroup : IComparable<UnitGroup>
    {
        #region Properties
        public List<BaseUnit> Units { get; set; }
        #endregion

        #region Methods
        public UnitGroup()
        {
            Units = new List<BaseUnit>();
        }

        /// <summary>
        /// The comparison is reversed so that sorting puts the biggest groups first; for example, a
        /// group of 5 against one of 3 returns -1.
        /// </summary>
        public int CompareTo(UnitGroup other)
        {
            if (Units.Count < other.Units.Count)
            {
                return 1;
            }
            if(Units.Count > other.Units.Count)
            {
                return -1;
            }
            return 0;
        }
        #endregion
    }
}
