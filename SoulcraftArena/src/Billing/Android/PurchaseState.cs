namespace SoulcraftArena.Billing.Android
{
    /// <summary>
    /// An enumeration of locally-supported purchase states.
    /// </summary>
    public enum PurchaseState
    {
        /// <summary>
        /// The purchase was successful.
        /// </summary>
        Purchased,

        /// <summary>
        /// The purchase was canceled.
        /// </summary>
        Canceled,

        /// <summary>
        /// The purchase was refunded.
        /// </summary>
        Refunded = 2
    }
}
