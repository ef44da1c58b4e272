/*
 * Keeps the SKU, the purchase JSON and its signature together as one store purchase, passed from
 * BillingService to the purchase manager.
 */
namespace SoulcraftArena.Billing.Android
{
#pragma warning disable 0661 //Disable warning for override equal, since is not neccessary right now.

    /// <summary>
    /// Represents a unprocessed purchase returned from google play services.
    /// </summary>
    public class RawPurchase
    {
        /// <summary>
        /// The SKU, or "unknown" when the purchase was built from a purchase-screen result.
        /// </summary>
        public string ProductId;
        public string PurchaseInformation;
        public string Signature;

        public RawPurchase(string productId, string purchaseInformation, string signature)
        {
            this.ProductId = productId;
            this.PurchaseInformation = purchaseInformation;
            this.Signature = signature;
        }
    }

}
