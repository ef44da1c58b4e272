/*
 * Testing purchase manager over RawPurchase whose constructor picks product 1 as the current
 * product and sets all seven counters to zero. GetProduct(1) returns null with a logged warning if
 * no product 1 is registered, and the base constructor has already started the worker thread
 * before this body runs.
 */
using Delta.Utilities.Helpers;
using SoulcraftArena.Billing.Android;

namespace SoulcraftArena.Billing.Testing
{
    public class PurchaseManagerAndroidTesting : PurchaseManager<RawPurchase>
    {
        private int cancelPurchaseCount;
        private int failPurchaseCount;
        private int purchaseTimeoutCount;
        private int noPurchasesCount;
        private int jsonParseFailCount;
        private int consumeFailCount;
        private int serverprocessFailCount;

        private Shop.Product currentProduct;

        private RawPurchase purchaseToConsume;
        private RawPurchase consumedPurchase;

        public PurchaseManagerAndroidTesting()
        {
            currentProduct = Program.RootScene.ProductManager.GetProduct(1);
            failPurchaseCount = 0;
            cancelPurchaseCount = 0;
            purchaseTimeoutCount = 0;
            noPurchasesCount = 0;
            jsonParseFailCount = 0;
            consumeFailCount = 0;
            serverprocessFailCount = 0;
        }
    }
}
