/*
 * Holds one store listing's id, display name and already formatted price text, all set together by
 * the constructor as public fields.
 */
using Delta.Utilities.Helpers;
using Delta.Engine;

namespace SoulcraftArena.Billing.Metro
{
    public class RawProductListing
    {
        public string Name;
        public string Id;
        public string FormatedPrice;

        public RawProductListing(string id, string name, string formatedPrice)
        {
            Id = id;
            Name = name;
            FormatedPrice = formatedPrice;
        }
    }
}
