namespace Delta.Utilities.Tracker
{
	/// <summary>The tracking values of a user, sent along with purchases and account queries.</summary>
	public class UserData
	{
		#region Properties
		public long UserId { get; private set; }
		public int Version { get; private set; }
		public int Platform { get; private set; }
		public int Accountlevel { get; private set; }
		#endregion

		#region Constructor
		public UserData(long setUserId, int setVersion, int setPlatform, int setAccountlevel)
		{
			UserId = setUserId;
			Version = setVersion;
			Platform = setPlatform;
			Accountlevel = setAccountlevel;
		}
		#endregion
	}
}
