/*
 * Provides RSA block encryption with public keys and decryption with private keys, each loaded
 * lazily from XML key files in the base directory and cached per key index, plus Triple DES
 * decryption and SHA-512 hashing helpers. The encrypted authentication data types call Encrypt in
 * Save and Decrypt in Load with their PublicKeyIndex, and SymmetricEncryptedUserIdTokenData calls
 * DecryptSymmetric. One index selects the same position in publicKeys and privateKeyNames, so both
 * arrays must list matching key pairs in the same order.
 */
using System;
using System.IO;
using System.Security.Cryptography;

using Delta.Utilities.Helpers;


namespace Delta.Utilities.Authentication
{
	public class Encryption
	{
		// https://technet.microsoft.com/en-us/library/ff635694.aspx
		// http://stackoverflow.com/questions/20631081/python-rsa-publickey-load-pkcs1-and-convert-to-xml-key-for-microsoft-csp

		static RSACryptoServiceProvider[] rsaPublic;
		/// <summary>
		/// Both provider arrays are created on first use and filled one index at a time under a
		/// lock, so all callers share one provider per key.
		/// </summary>
		static RSACryptoServiceProvider[] rsaPrivate;

		static string[] privateKeyNames = new string[]{"private.key"};

		static string[] publicKeys = new string[]
		{ // ID: 0
		  "public.key"
		};


		public static byte[] Encrypt(int keyIndex, byte[] dataToEncrypt)
		{
			// Locking the key list serializes lazy loading as well as every use of the cached
			// public providers.
			lock (publicKeys)
			{
				if (rsaPublic == null)
				{
					rsaPublic = new RSACryptoServiceProvider[publicKeys.Length];
				}

				if (keyIndex >= rsaPublic.Length)
				{
					throw new Exception("Nonexisting key: " + keyIndex);
				}

				if (rsaPublic[keyIndex] == null)
				{
					rsaPublic[keyIndex] = new RSACryptoServiceProvider();
					// Keeps the imported key out of the machine's key container store; the key
					// exists only in this provider object.
					rsaPublic[keyIndex].PersistKeyInCsp = false;
					rsaPublic[keyIndex].FromXmlString(FileHelper.GetText(Path.Combine(DirectoryHelper.GetBaseDirectory(), publicKeys[keyIndex])));
				}

				// Encryption can only be done by blocksize - 11 (=117 @1024bit ) bytes at a time
				byte[] encrypted = null;
				int blockSize = rsaPublic[keyIndex].KeySize / 8;
				int encryptionBlockSize = blockSize - 11;

				// With a 1024-bit key, blocks are 128 bytes and chunks 117: 200 input bytes give
				// 200/117 + 1 = 2 blocks carrying 117 and 83 bytes, 256 output bytes. An exact
				// multiple such as 234 bytes still gets a third block with zero data bytes.
				int encryptBlockCount = (dataToEncrypt.Length / encryptionBlockSize) + 1;
				encrypted = new byte[encryptBlockCount * blockSize];

				for (int i = 0; i < encryptBlockCount; ++i)
				{
					int blockLength = Helpers.MathHelper.Min(encryptionBlockSize, dataToEncrypt.Length - i * encryptionBlockSize);
					byte[] block = new byte[blockLength];
					Buffer.BlockCopy(dataToEncrypt, i * encryptionBlockSize, block, 0, blockLength);
					// The false argument selects PKCS#1 v1.5 padding, which is where the 11-byte
					// overhead per block comes from.
					Buffer.BlockCopy(rsaPublic[keyIndex].Encrypt(block, false), 0, encrypted, i * blockSize, blockSize);
				}

				return encrypted;
			}
		}

		/// <summary>
		/// Reverses Encrypt: each KeySize/8 block decrypts to at most KeySize/8 - 11 bytes, packed
		/// into a buffer sized for full chunks and then trimmed to the bytes actually produced.
		/// </summary>
		public static byte[] Decrypt(int keyIndex, byte[] dataToDecrypt)
		{
			lock (privateKeyNames)
			{
				if (rsaPrivate == null)
				{
					rsaPrivate = new RSACryptoServiceProvider[privateKeyNames.Length];
				}

				if (keyIndex >= rsaPrivate.Length)
				{
					throw new Exception("Nonexisting key: " + keyIndex);
				}

				if (rsaPrivate[keyIndex] == null)
				{
					rsaPrivate[keyIndex] = new RSACryptoServiceProvider();
					rsaPrivate[keyIndex].PersistKeyInCsp = false;
					rsaPrivate[keyIndex].FromXmlString(FileHelper.GetText(Path.Combine(DirectoryHelper.GetBaseDirectory(), privateKeyNames[keyIndex])));
				}

				int blockSize = rsaPrivate[keyIndex].KeySize / 8;
				int encryptionBlockSize = blockSize - 11;

				int decryptBlockCount = dataToDecrypt.Length / blockSize; // note: needs to be exact
				byte[] block = new byte[blockSize];
				byte[] decrypted = new byte[decryptBlockCount * encryptionBlockSize];

				int decryptedLength = 0;
				for (int i = 0; i < decryptBlockCount; ++i)
				{
					Buffer.BlockCopy(dataToDecrypt, i * blockSize, block, 0, blockSize);
					var decryptedBlock = rsaPrivate[keyIndex].Decrypt(block, false);
					// Writing at i * encryptionBlockSize stays contiguous because Encrypt fills
					// every chunk but the last; 256 bytes at 1024 bits give 117 + 83, so
					// decryptedLength is 200.
					Buffer.BlockCopy(decryptedBlock, 0, decrypted, i * encryptionBlockSize, decryptedBlock.Length);
					decryptedLength += decryptedBlock.Length;
				}

				byte[] decryptedExact = new byte[decryptedLength];
				Buffer.BlockCopy(decrypted, 0, decryptedExact, 0, decryptedLength);

				return decryptedExact;
			}
		}

		/// <summary>
		/// Decrypts with Triple DES in the provider's default mode and padding; the key and IV come
		/// from the 24-byte Key and 8-byte InitializationVector of the login data.
		/// </summary>
		public static byte[] DecryptSymmetric(byte[] key, byte[] iv, byte[] dataToDecrypt)
		{
			byte[] output = null;

			// Now decrypt instead of encrypt
			using (var msDecrypt = new MemoryStream(dataToDecrypt))
			{
				var aesCsp = new TripleDESCryptoServiceProvider();

				// Create the streams used for decryption.  This is the exact opposite from encryption.
				var icd = aesCsp.CreateDecryptor(key, iv);

				var csDecrypt = new CryptoStream(msDecrypt, icd, CryptoStreamMode.Read);
				// Plaintext is never longer than its ciphertext, so the ciphertext length bounds
				// the buffer; reading continues until the stream returns 0 and the array is then
				// cut to the bytes read.
				output = new byte[dataToDecrypt.Length];
				int total = 0, read;
				while ((read = csDecrypt.Read(output, total, output.Length - total)) > 0)
					total += read;
				Array.Resize(ref output, total);
			}

			return output;
		}

        public static byte[] Hash(byte[] input, string algorithm)
        {
            var hasher = HashAlgorithm.Create(algorithm);
            var final = hasher.ComputeHash(input);
            return final;
        }

        public static byte[] Sha512Hash(byte[] input)
        {
            return Hash(input, "SHA512");
        }

        /// <summary>
        /// Hashes username:password:realm as UTF-16 little-endian bytes, giving the 64 bytes
        /// EncryptedUsernamePasswordData requires.
        /// </summary>
        public static byte[] Sha512Hash(string username, string password, string realm)
        {
            return Sha512Hash(GetBytes(username + ":" + password + ":" + realm));
        }

        public static byte[] GetBytes(string input)
        {
            return System.Text.Encoding.Unicode.GetBytes(input);
        }
	}
}
