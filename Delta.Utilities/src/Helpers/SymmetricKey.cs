using System;

namespace Delta.Utilities.Helpers
{
    /// <summary>Symmetric key used for string encryption and decryption methods.</summary>
    public class SymmetricKey
    {
        // internal key
        private byte[] internalKey;

        // internal IV
        private byte[] internalIV;

        /// <summary>Gets a copy of the key.</summary>
        public byte[] Key
        {
            get
            {
                // Returns a fresh copy on each call, so callers cannot alter the stored key
                // through the returned array.
                var key = new byte[internalKey.Length];
                Array.Copy(internalKey, key, internalKey.Length);
                return key;
            }
        }

        /// <summary>Gets a copy of the initialization vector.</summary>
        public byte[] InitializationVector
        {
            get
            {
                var iv = new byte[internalIV.Length];
                Array.Copy(internalIV, iv, internalIV.Length);
                return iv;
            }
        }

        /// <summary>Initializes a new instance of the Delta.Utilities.Helpers.SymmetricKey class.</summary>
        public SymmetricKey(byte[] key, byte[] iv)
        {
            // Arrays are stored as given, so later changes by the caller affect this key; null
            // shows up only when a property is read.
            internalKey = key;
            internalIV = iv;
        }
    }
}
