namespace SoulcraftArena.Billing.Android
{
    /// <summary>
    /// Represents the ResponseCode of a Android BillingService response.
    /// </summary>
    public enum ResponseCode
    {
        /// <summary>
        /// The request of the operation was successfully received.
        /// </summary>
        Ok = 0,
        /// <summary>
        /// The user canceled the checkout flow when using the in-app billing UI.
        /// </summary>
        UserCanceled = 1,
        /// <summary>
        /// The requested operation isn't available because billing is unavailable.
        /// </summary>
        BillingUnavailable = 3,
        /// <summary>
        /// The requested item isn't available for purchase.
        /// </summary>
        ItemUnavailable = 4,
        /// <summary>
        /// The API version or other request parameter is invalid.
        /// </summary>
        DeveloperError = 5,
        /// <summary>
        /// The operation failed because of some unknown error.
        /// </summary>
        Error = 6,
        /// <summary>
        /// The requested item has already been purchased.
        /// </summary>
        ItemAlreadyOwned = 7,
        /// <summary>
        /// The requested item has not been purchased.
        /// </summary>
        ItemNotOwned = 8
    }
}
