/*
 * Holds the user id, 32-byte token and UTC expiry time returned after a successful login.
 */
using System;
using System.IO;

using Delta.Utilities.Authentication.Authentication;
using Delta.Utilities.Helpers;

namespace Delta.Utilities.Authentication
{
    public class SymmetricEncryptedUserIdTokenData
    {
		public long UserId;
		public byte[] Token;
		public DateTime ExpirationTime;
		
		public SymmetricEncryptedUserIdTokenData()
		{
		}

		/// <summary>
		/// Reads an int32 length and that many bytes, decrypts them with Triple DES using the given
		/// key and IV, then reads the id, 32 token bytes and expiry ticks in that order.
		/// </summary>
		public void Load(BinaryReader reader, SymmetricKey symmetricKey)
		{
			var symmetricDataLength = reader.ReadInt32();
			byte[] encryptedData = reader.ReadBytes(symmetricDataLength);

			using (var innerReader = new MemoryStream(Encryption.DecryptSymmetric(symmetricKey.Key, symmetricKey.InitializationVector, encryptedData)))
			{
				var dataReader = new BinaryReader(innerReader);

				UserId = dataReader.ReadInt64();
				Token = dataReader.ReadBytes(32);
				ExpirationTime = new DateTime(dataReader.ReadInt64(), DateTimeKind.Utc);
			}
		}

    }
}
