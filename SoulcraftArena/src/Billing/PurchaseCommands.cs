namespace SoulcraftArena.Billing
{
    /// <summary>
    /// Purchase commands list
    /// </summary>
    public enum PurchaseCommands
    {
        /// <summary>
        /// Purchase
        /// </summary>
        Purchase,
        /// <summary>
        /// Purchase failed
        /// </summary>
        PurchaseFailed,
        /// <summary>
        /// Members without explicit values take their position, so inserting a member shifts every
        /// later value.
        /// </summary>
        PurchaseCanceled,

        /// <summary>
        /// Purchase was successful
        /// </summary>
        PurchaseSuccess,
        CheckPurchases,
        ConsumePurchase,
        ProcessPurchaseOnServer,

        /// <summary>
        /// Get available purchases
        /// </summary>
        GetAvailablePurchases,
        PurchaseUserAbort
    }
}
