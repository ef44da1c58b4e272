/*
 * Plain holder for one raw payment's values, all kept as unparsed strings with no validation.
 */
namespace SoulcraftArena.Billing.Fortumo
{
    public class RawPayment
    {
        public string ServiceId;
        public string CuId;
        public string Signature;
        public string Amount;
        public string Price;
        public string MSISDN;
        public string PublicId;
    }
}
