using System.IO;

namespace Delta.Utilities.Friends
{
	/// <summary>A user in the friend list.</summary>
	public class Friend
	{
		#region Properties
		public long UserId { get; private set; }
		public string Name { get; set; }
		public FriendState State { get; private set; }
		public ProfilePictureData PictureData { get; set; }
		#endregion

		#region Constructor
		public Friend()
		{
			Name = "";
			PictureData = new ProfilePictureData();
		}
		#endregion

		#region Methods
		/// <summary>Reads a friend as the friend server sends it: user id, name, state, picture.</summary>
		internal static Friend Read(BinaryReader reader)
		{
			var friend = new Friend();
			friend.UserId = reader.ReadInt64();
			friend.Name = reader.ReadString();
			friend.State = (FriendState)reader.ReadByte();
			friend.PictureData.Load(reader);
			return friend;
		}
		#endregion
	}
}
