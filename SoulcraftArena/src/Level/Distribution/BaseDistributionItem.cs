/*
 * Abstract base for a value passed between two units. It holds the source and destination units,
 * and the experience and gold items derive from it and add an amount.
 */
using SoulcraftArena.Entities.Units;

namespace SoulcraftArena.Level.Distribution
{
    public abstract class BaseDistributionItem
    {
        #region Public Constructors

        public BaseDistributionItem(BaseUnit sourceUnit, BaseUnit destUnit)
        {
            SourceUnit = sourceUnit;
            DestUnit = destUnit;
        }

        #endregion

        #region Properties

        public BaseUnit SourceUnit { get; set; }
        public BaseUnit DestUnit { get; set; }

        #endregion
    }
}
