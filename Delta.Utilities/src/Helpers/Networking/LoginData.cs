using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using Delta.Utilities.Authentication.Authentication;

namespace Delta.Utilities.Helpers.Networking
{
	/// <summary>The login of the last authenticated user, kept in a file in the data folder; the stored password is encrypted.</summary>
	public class LoginData
	{
		#region Constants
		private const string FileName = "LoginData.dat";
		#endregion

		#region Properties
		public AuthenticationMode AuthenticationMode { get; set; }
		public string Username { get; set; }
		public string EncryptedPassword { get; set; }

		private static string FilePath
		{
			get
			{
				return Path.Combine(DirectoryHelper.GetBaseDataDirectory(), FileName);
			}
		}

		/// <summary>Key the password is stored with, bound to this user on this machine.</summary>
		private static SymmetricKey Key
		{
			get
			{
				byte[] hash = SHA256.HashData(Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName));
				return new SymmetricKey(hash[..24], hash[24..]);
			}
		}
		#endregion

		#region Constructor
		public LoginData()
		{
			Username = "";
			EncryptedPassword = "";
		}
		#endregion

		#region Methods
		/// <summary>Reads the stored login; without one (or if it is unreadable) the empty login stays.</summary>
		public void Load()
		{
			if (!File.Exists(FilePath))
			{
				return;
			}

			try
			{
				using (var reader = new BinaryReader(File.OpenRead(FilePath)))
				{
					AuthenticationMode = (AuthenticationMode)reader.ReadByte();
					Username = reader.ReadString();
					EncryptedPassword = reader.ReadString();
				}
			}
			catch (Exception ex)
			{
				Log.Warning("Stored login could not be read: " + ex.Message);
			}
		}

		public void Save()
		{
			using (var writer = new BinaryWriter(File.Create(FilePath)))
			{
				writer.Write((byte)AuthenticationMode);
				writer.Write(Username ?? "");
				writer.Write(EncryptedPassword ?? "");
			}
		}

		/// <summary>Encrypts the password into EncryptedPassword (Save stores it).</summary>
		public void EncryptAndStoreCredentials(string password)
		{
			EncryptedPassword = StringCrypter.StringEncrypt(password, Key);
		}

		/// <summary>The password stored by EncryptAndStoreCredentials, "" if none.</summary>
		public string GetDecryptedCredentials()
		{
			if (string.IsNullOrEmpty(EncryptedPassword))
			{
				return "";
			}
			return StringCrypter.StringDecrypt(EncryptedPassword, Key);
		}
		#endregion
	}
}
