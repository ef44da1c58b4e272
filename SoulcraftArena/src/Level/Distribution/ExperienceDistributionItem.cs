/*
 * Distribution item carrying a float amount of experience from a source unit to a destination
 * unit; distributors handle it through the base type.
 */
using SoulcraftArena.Entities.Units;

namespace SoulcraftArena.Level.Distribution
{
    public class ExperienceDistributionItem : BaseDistributionItem
    {
        #region Public Constructors

        public ExperienceDistributionItem(BaseUnit sourceUnit, BaseUnit destUnit, float amount)
            : base(sourceUnit, destUnit)
        {
            Amount = amount;
        }

        #endregion

        #region Properties

        public float Amount { get; set; }

        #endregion
    }
}
