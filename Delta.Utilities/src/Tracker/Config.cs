namespace Delta.Utilities.Tracker
{
	/// <summary>Who and what the tracker tracks for.</summary>
	public class Config
	{
		#region Properties
		/// <summary>User id, not valid (0 or less) before a login.</summary>
		public long UserId { get; set; }

		/// <summary>Game version as a short number (see VersionHelper.ToShortInt).</summary>
		public int Version { get; set; }

		public int Platform { get; set; }

		public bool IsValidUserId
		{
			get
			{
				return UserId > 0;
			}
		}
		#endregion
	}
}
