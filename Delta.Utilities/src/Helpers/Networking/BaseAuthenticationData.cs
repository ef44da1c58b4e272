using System.IO;

namespace Delta.Utilities.Helpers.Networking
{
	/// <summary>Authentication data a client sends with its connect message. This base carries nothing (anonymous); derived classes add their fields.</summary>
	public class BaseAuthenticationData
	{
		#region Fields
		/// <summary>Number used once: set fresh before each connect for data that needs it, so a recorded connect cannot be replayed.</summary>
		public long Nonce;
		#endregion

		#region Properties
		/// <summary>True if a fresh Nonce must be set before the data is sent.</summary>
		public virtual bool NeedNonce
		{
			get
			{
				return false;
			}
		}
		#endregion

		#region Methods
		/// <summary>Writes the data; derived classes call this first.</summary>
		public virtual void Save(BinaryWriter writer)
		{
		}

		/// <summary>Reads what Save wrote; derived classes call this first.</summary>
		public virtual void Load(BinaryReader reader)
		{
		}
		#endregion
	}
}
