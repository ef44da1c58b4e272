/*
 * Pairs a distribution item with the endpoints resolved for its source and destination units.
 * BaseDistributor.Distribute builds it from the item and two GetDistributionUnit results.
 */
namespace SoulcraftArena.Level.Distribution
{
    public class DistributionObject
    {
        #region Public Constructors

        public DistributionObject(BaseDistributionUnit source, BaseDistributionUnit destination, BaseDistributionItem item)
        {
            Source = source;
            Destination = destination;
            Item = item;
        }

        #endregion

        #region Properties

        public BaseDistributionUnit Source { get; set; }
        public BaseDistributionUnit Destination { get; set; }

        public BaseDistributionItem Item { get; set; }

        #endregion
    }
}
