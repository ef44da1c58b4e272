/*
 * Carries a user id and a 32-byte token. Save writes the base record, the public key index and a
 * length-prefixed block from Encryption.Encrypt holding the id, token and nonce; Load reads the
 * same layout and decrypts it with the private key for that index. ToString shows only the user
 * id.
 */
using System;
using System.IO;

using Delta.Utilities.Helpers.Networking;


namespace Delta.Utilities.Authentication.Authentication
{
    public class EncryptedUserIdTokenData : BaseAuthenticationData
	{
		public long UserId;
		public byte[] Token;
		public override bool NeedNonce
		{
			get
			{
				return true;
			}
		}
        public int PublicKeyIndex { get; private set; }

        public EncryptedUserIdTokenData()
		{
		    UserId = 0;
            Token = null;
		}

        /// <summary>
        /// Rejects any token that is not exactly 32 bytes, because Save writes and Load reads a
        /// fixed 32 bytes with no length of their own.
        /// </summary>
        public EncryptedUserIdTokenData(long userId, byte[] token)
		{
            PublicKeyIndex = 0;
			UserId = userId;
			Token = token;

			if(token == null || token.Length != 32)
			{
				throw new Exception("Token is null or not 32 bytes!");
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

				// Order UserId, Token, Nonce differs from the other encrypted data types and must
				// match Load.
				decryptedWriter.Write(UserId);
				decryptedWriter.Write(Token, 0, 32);
				decryptedWriter.Write(Nonce);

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

				UserId = innerReader.ReadInt64();
				Token = innerReader.ReadBytes(32);
				Nonce = innerReader.ReadInt64();
            }
        }

		public override string ToString()
		{
			return UserId.ToString();
		}

    }
}
