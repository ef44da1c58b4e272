/*
 * Carries one store purchase as product id, transaction id and receipt XML text; the constructor
 * takes the transaction id before the receipt, so swapped arguments mix them silently.
 */
using Delta.Utilities.Helpers;
using Delta.Engine;

namespace SoulcraftArena.Billing.Metro
{
    public class RawPurchase
    {
        public string ProductId;
        public string ReceiptXml;
        public string TransactionId;

        public RawPurchase(string productId, string transactionId, string receipt)
        {
            ProductId = productId;
            TransactionId = transactionId;
            ReceiptXml = receipt;
        }
    }
}
