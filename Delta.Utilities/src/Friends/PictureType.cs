namespace Delta.Utilities.Friends
{
	/// <summary>Where a profile picture comes from.</summary>
	public enum PictureType : byte
	{
		None,
		Facebook,
		GooglePlay
	}
}
