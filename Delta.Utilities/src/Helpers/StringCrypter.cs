/*
 * Encrypts strings to Base64 text and decrypts them back, using TripleDES with the key and
 * initialization vector from a SymmetricKey; both directions write through a CryptoStream into a
 * memory buffer and use UTF-8 as the text encoding.
 */
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Delta.Utilities.Helpers
{
    /// <summary>Allows to encrypt and decrypt strings.</summary>
    public static class StringCrypter
    {
        /// <summary>Decrypts a string with the provided key.</summary>
        public static string StringDecrypt(string data, SymmetricKey key)
        {
            CryptoStream cryptoStream = null;
            // TripleDES needs a 16- or 24-byte key and an 8-byte vector, otherwise this throws.
            ICryptoTransform rijndaelDecryptor = new TripleDESCryptoServiceProvider().CreateDecryptor(key.Key, key.InitializationVector);
            var firstPass = System.Convert.FromBase64String(data);
            using (var msData = new MemoryStream())
            {
                cryptoStream = new CryptoStream(msData, rijndaelDecryptor, CryptoStreamMode.Write);
                cryptoStream.Write(firstPass, 0, firstPass.Length);
                // Decrypts the last block and strips its padding; a wrong key or altered data
                // usually fails here.
                cryptoStream.FlushFinalBlock();
                cryptoStream.Close();
                return Encoding.UTF8.GetString(msData.ToArray());
            }
        }

        /// <summary>Encrypts a string with the provided key.</summary>
        public static string StringEncrypt(string data, SymmetricKey key)
        {
            CryptoStream cryptoStream = null;
            ICryptoTransform rijndaelEncyptor = new TripleDESCryptoServiceProvider().CreateEncryptor(key.Key, key.InitializationVector);
            var firstPass = Encoding.UTF8.GetBytes(data);
            using (var msData = new MemoryStream())
            {
                cryptoStream = new CryptoStream(msData, rijndaelEncyptor, CryptoStreamMode.Write);
                cryptoStream.Write(firstPass, 0, firstPass.Length);
                // Pads to whole 8-byte blocks, e.g. 5 UTF-8 bytes become 8, which Base64 writes as
                // 12 characters.
                cryptoStream.FlushFinalBlock();
                cryptoStream.Close();
                return System.Convert.ToBase64String(msData.ToArray());
            }
        }
    }
}
