using System;
namespace SoulcraftArena.Billing.Android
{
    /// <summary>
    /// Represents a json containing product informations.
    /// </summary>
    [Serializable]
    public class JsonSkuDetails
    {
        /// <summary>
        /// Field names must match the store's JSON keys exactly for deserialization.
        /// </summary>
        public string productId;
        public string type;
        public string price;
        public string title;
        public string description;
    }

    /// <summary>
    /// Represents json information for a verified purchase.
    /// </summary>
    [Serializable]
    public class JsonVerifiedPurchase
    {
        /// <summary>
        /// Fields mirror the store's purchase JSON keys; purchaseTime is milliseconds since the
        /// epoch.
        /// </summary>
        public string orderId;
        public string packageName;
        public string productId;
        public long purchaseTime;
        public PurchaseState purchaseState;
        public string developerPayload;
        public string purchaseToken;
    }
}
