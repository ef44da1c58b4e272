using System;
using Delta.Utilities.Helpers.Threading;
using SoulcraftArena.Billing.Shop;

namespace SoulcraftArena.Billing
{
    /// <summary>
    /// Represents a purchase manager.
    /// </summary>
    public interface IPurchaseManager : IDisposable
    {
        /// <summary>
        /// Purchases the specified with product parameters
        /// </summary>
        /// <remarks>
        /// The passed parameters are mandatory.
        /// </remarks>
        void Purchase(Product product);

        /// <summary>
        /// Gets the available purchases.
        /// </summary>
        void GetAvailablePurchases();

        /// <summary>
        /// Adds a command.
        /// </summary>
        /// <param name="command">The command.</param>
        void AddCommand(Command<PurchaseCommands> command);

        /// <summary>
        /// Determines whether [is package active] [the specified product id].
        /// </summary>
        /// <param name="productId">The product id.</param>
        /// <returns>
        ///   <c>true</c> if [is package active] [the specified product id]; otherwise, <c>false</c>.
        /// </returns>
        bool IsPackageActive(string productId);

        /// <summary>
        /// Gets a value indicating whether price retrieval is supported by the
        /// implementation.
        /// </summary>
        /// <value><c>true</c> if price retrieval is supported; 
        /// <c>false</c> if price retrieval is not supported.</value>
        bool SupportsPriceRetrieval { get; }
    }
}
