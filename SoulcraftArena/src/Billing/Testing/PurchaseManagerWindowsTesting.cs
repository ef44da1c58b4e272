/*
 * Overrides no hooks, so each command reaches the base defaults, which only log.
 */
using Delta.Utilities.Helpers;
using SoulcraftArena.Billing.Android;

namespace SoulcraftArena.Billing.Testing
{
    public class PurchaseManagerWindowsTesting : PurchaseManager<RawPurchase>
    {
        public PurchaseManagerWindowsTesting()
        {
        }
    }
}
