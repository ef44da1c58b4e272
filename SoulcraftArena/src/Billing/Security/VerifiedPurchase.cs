/*
 * Plain record of one verified purchase: package string, platform, merchant and order ids, order
 * id as text, purchase time, purchase service and product id.
 */
using System;

namespace SoulcraftArena.Billing.Security
{
    public class VerifiedPurchase
    {
        public string NativePricePackageId;
        public SoulcraftVersionInfo.Platform Platform;
        public long MerchantId;
        public long OrderId;
        public string StringOrderId;
        public DateTime PurchaseTime;
        public PurchaseServices PurchaseService;
        public int ProductId;

        /// <summary>
        /// Defaults are empty strings, Undefined platform, zero ids and DateTime.MinValue.
        /// </summary>
        public VerifiedPurchase() : this("", SoulcraftVersionInfo.Platform.Undefined, 0, 0, "",
        DateTime.MinValue, 0) {}

        public VerifiedPurchase(string nativePricePackageId, SoulcraftVersionInfo.Platform platform, long merchantId, long orderId, string stringOrderId, DateTime purchaseTime, int productId)
        {
            NativePricePackageId = nativePricePackageId;
            Platform = platform;
            MerchantId = merchantId;
            OrderId = orderId;
            StringOrderId = stringOrderId;
            PurchaseTime = purchaseTime;
            ProductId = productId;
            // No constructor parameter sets this, so it is Default until assigned afterwards.
            PurchaseService = PurchaseServices.Default;
        }
    }
}
