/*
 * Answers every billing query with false, whether a support check, a purchase or a product
 * information request, so PurchaseManagerIOS logs billing as unsupported and takes its failure
 * branch when buying.
 */
using Delta.Utilities.Helpers;

namespace SoulcraftArena.Billing.IOS
{
    public class BillingServiceIOS
    {
        public static string ErrorMessage;
        public static bool purchaseWasSuccessful;

        public BillingServiceIOS()
        {
        }

        public bool CheckBillingSupported()
        {
            return false;
        }

        public bool PurchaseProduct(string productId)
        {
            return false;
        }

        public bool RequestProductInformation(string[] productIds)
        {
            return false;
        }
    }
}
