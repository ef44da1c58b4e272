/*
 * Distribution endpoint identified only by a team and a unit type rather than by a specific unit;
 * both are set at construction and stay settable.
 */
using SoulcraftArena.Entities.Units;

namespace SoulcraftArena.Level.Distribution
{
    public class InfinityDistributionUnit : BaseDistributionUnit
    {
        #region Public Constructors

        public InfinityDistributionUnit(UnitTeam team, UnitType type)
        {
            Team = team;
            UnitType = type;
        }

        #endregion

        #region Properties

        public UnitTeam Team { get; set; }
        public UnitType UnitType { get; set; }

        #endregion
    }
}
