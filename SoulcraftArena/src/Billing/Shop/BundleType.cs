namespace SoulcraftArena.Billing.Shop
{
    /// <summary>
    /// The bundle types the user can purchase
    /// </summary>
    public enum BundleType
    {
        /// <summary>
        /// The order sets the underlying values used by stored data.
        /// </summary>
        Supporter,
        Starter,
        Advanced,
        Eternity
    }
}
