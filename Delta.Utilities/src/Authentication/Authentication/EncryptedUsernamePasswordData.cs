/*
 * Carries a username and a 64-byte password hash together with a freshly made 24-byte key and
 * 8-byte IV. Save writes the base record, the public key index and a length-prefixed RSA block
 * holding username, hash, nonce, key and IV; Load reverses it with the private key of that index.
 * After a successful password login, LoginClient takes Key and InitializationVector from this
 * object to decrypt the returned user token.
 */
using System;
using System.IO;
using Delta.Utilities.Helpers;
using Delta.Utilities.Helpers.Networking;


namespace Delta.Utilities.Authentication.Authentication
{
    public class EncryptedUsernamePasswordData : BaseAuthenticationData
    {
        public string Username;
		public byte[] HashedPassword;
		public byte[] Key;
		public byte[] InitializationVector;
		public override bool NeedNonce
		{
			get
			{
				return true;
			}
		}
        public int PublicKeyIndex { get; private set; }

		/// <summary>
		/// For Load to fill; Save would fail on the null HashedPassword, Key and
		/// InitializationVector.
		/// </summary>
		public EncryptedUsernamePasswordData()
		{
            Username = "";
		    HashedPassword = null;
            this.Key = null;
            this.InitializationVector = null;
		}

        /// <summary>
        /// hashedPassword must be 64 bytes, the size of a SHA-512 digest as produced by
        /// Encryption.Sha512Hash.
        /// </summary>
        public EncryptedUsernamePasswordData(string username, byte[] hashedPassword)
		{
            PublicKeyIndex = 0;
            Username = username;
			HashedPassword = hashedPassword;
			Key = RandomHelper.GetRandomBytes(24);
			InitializationVector = RandomHelper.GetRandomBytes(8);

			if(hashedPassword == null || hashedPassword.Length != 64)
			{
				throw new Exception("HashedPassword is null or not 64 bytes!");
			}
		}

        public override void Save(BinaryWriter writer)
		{
			base.Save(writer);

			writer.Write(PublicKeyIndex);

			// Use writer for encryption blocks
			using (var decryptedStream = new MemoryStream())
			{
				var decryptedWriter = new BinaryWriter(decryptedStream);

				// Username is length-prefixed by BinaryWriter; hash, key and IV are raw fixed-size
				// bytes, so their sizes are the only framing Load has.
				decryptedWriter.Write(Username);
                decryptedWriter.Write(HashedPassword, 0, 64);
                decryptedWriter.Write(Nonce);
				decryptedWriter.Write(Key, 0, 24);
				decryptedWriter.Write(InitializationVector, 0, 8);

				decryptedWriter.Flush();
				byte[] decryptedBytes = decryptedStream.ToArray();
				byte[] encryptedBytes = Encryption.Encrypt(PublicKeyIndex, decryptedBytes);

                writer.Write(encryptedBytes.Length);
				writer.Write(encryptedBytes, 0, encryptedBytes.Length);
			}
		}

        public override void Load(BinaryReader reader)
        {
			base.Load(reader);

			PublicKeyIndex = reader.ReadInt32();

            var encryptedByteLength = reader.ReadInt32();
			byte[] encryptedBytes = reader.ReadBytes(encryptedByteLength);
			byte[] decryptedBytes = Encryption.Decrypt(PublicKeyIndex, encryptedBytes);

			// Use reader for decryption blocks
			using (var innerStream = new MemoryStream(decryptedBytes))
			{
				var innerReader = new BinaryReader(innerStream);

				Username = innerReader.ReadString();
				HashedPassword = innerReader.ReadBytes(64);
                Nonce = innerReader.ReadInt64();
				Key = innerReader.ReadBytes(24);
                InitializationVector = innerReader.ReadBytes(8);
            }
        }

		public override string ToString()
		{
			return Username;
		}

    }
}
