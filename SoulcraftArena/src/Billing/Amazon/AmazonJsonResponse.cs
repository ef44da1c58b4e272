/*
 * Holds the fields of a purchase receipt JSON as plain strings, each optional, so a deserializer
 * can fill in whichever keys are present.
 */
using System;
using System.Runtime.Serialization;

namespace SoulcraftArena.Billing.Amazon
{

    /// <summary>
    /// Amazon json response.
    /// </summary>
    [Serializable]
    public class AmazonJsonResponse
    {
        [OptionalField]
        public string betaProduct;
        [OptionalField]
        public string productId;
        [OptionalField]
        public string productType;
        [OptionalField]
        public string purchaseDate;
        [OptionalField]
        public string quantity;
        [OptionalField]
        public string receiptId;
        [OptionalField]
        public string testTransaction;
    }

}
