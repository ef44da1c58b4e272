/*
 * Carries a soul amount from a source unit to a destination unit; InfinityDistributor scales it
 * and awards it to teams.
 */
using SoulcraftArena.Entities.Units;

namespace SoulcraftArena.Level.Distribution
{
    public class SoulDistributionItem : BaseDistributionItem
    {
        public float Amount { get; set; }

        public SoulDistributionItem(BaseUnit sourceUnit, BaseUnit destUnit, float amount)
            : base(sourceUnit, destUnit)
        {
            Amount = amount;
        }
    }
}
