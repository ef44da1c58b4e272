/*
 * Holds a list of DistributionObject records that starts empty. BaseDistributor owns one and
 * clears it through Reset when the distributor resets.
 */
using System.Collections.Generic;

namespace SoulcraftArena.Level.Distribution
{
    public class DistributionMemory
    {
        #region Properties

        public List<DistributionObject> DistributionObjects { get; set; }

        #endregion

        #region Public Constructors

        public DistributionMemory()
        {
            DistributionObjects = new List<DistributionObject>();
        }

        #endregion

        #region Public Methods

        public void Reset()
        {
            DistributionObjects.Clear();
        }

        #endregion
    }
}
