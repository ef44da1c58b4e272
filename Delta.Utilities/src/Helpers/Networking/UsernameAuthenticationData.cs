/*
 * Carries a user name as connect-message authentication data; Save writes it after the base data
 * and Load reads it back in that same order.
 */
using System.IO;

namespace Delta.Utilities.Helpers.Networking
{
	/// <summary>Authentication data of AuthenticationMode.UsernameOnly: only a user name, not encrypted.</summary>
	public class UsernameAuthenticationData : BaseAuthenticationData
	{
		#region Fields
		public string Username;
		#endregion

		#region Constructors
		public UsernameAuthenticationData()
		{
			Username = "";
		}

		public UsernameAuthenticationData(string setUsername)
		{
			Username = setUsername;
		}
		#endregion

		#region Methods
		public override void Save(BinaryWriter writer)
		{
			base.Save(writer);
			writer.Write(Username);
		}

		public override void Load(BinaryReader reader)
		{
			base.Load(reader);
			// ReadString reads the length-prefixed text that BinaryWriter.Write(string) produced
			// in Save, so both sides must keep this field order.
			Username = reader.ReadString();
		}
		#endregion
	}
}
