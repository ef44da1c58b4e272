using System.IO;

namespace Delta.Utilities.Friends
{
	/// <summary>A user's profile picture: its source and the user id there (Data).</summary>
	public class ProfilePictureData
	{
		#region Properties
		public PictureType Type { get; set; }
		public string Data { get; set; }
		#endregion

		#region Constructor
		public ProfilePictureData()
		{
			Data = "";
		}
		#endregion

		#region Methods
		internal void Save(BinaryWriter writer)
		{
			writer.Write((byte)Type);
			writer.Write(Data ?? "");
		}

		internal void Load(BinaryReader reader)
		{
			Type = (PictureType)reader.ReadByte();
			Data = reader.ReadString();
		}
		#endregion
	}
}
