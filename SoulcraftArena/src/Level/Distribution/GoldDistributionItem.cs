/*
 * Distribution item carrying a float amount of gold from a source unit to a destination unit, with
 * the same shape as the experience item.
 */
using SoulcraftArena.Entities.Units;

namespace SoulcraftArena.Level.Distribution
{
    public class GoldDistributionItem : BaseDistributionItem
    {
        #region Public Constructors

        public GoldDistributionItem(BaseUnit sourceUnit, BaseUnit destUnit, float amount) : base(sourceUnit, destUnit)
        {
            Amount = amount;
        }

        #endregion

        #region Properties

        public float Amount { get; set; }

        #endregion
    }
}
