/*
 * Holds only static state: a flag, an eight-byte buffer and one shared cryptographic random number
 * generator created at type initialization.
 */
using System.Security.Cryptography;
using Delta.Utilities.Helpers;

namespace SoulcraftArena.Billing.Security
{
    public class Security
    {
        #region Fields

        static bool addedMetroCryptoAlgorithm = false;

        static byte[] longData = new byte[8];
        private static RNGCryptoServiceProvider RandomGenerator = new RNGCryptoServiceProvider();

        #endregion Fields
    }
}
