namespace SoulcraftArena.Billing
{
    /// <summary>
    /// The list of available services
    /// </summary>
    public enum PurchaseServices
    {
        /// <summary>
        /// Default service
        /// </summary>
        Default,
        
        /// <summary>
        /// Fortumo service
        /// </summary>
        Fortumo,

        /// <summary>
        /// Caldato service
        /// </summary>
        Caldato
    }
}
