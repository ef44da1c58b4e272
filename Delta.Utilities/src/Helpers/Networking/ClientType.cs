namespace Delta.Utilities.Helpers.Networking
{
	/// <summary>Which kind of client an error belongs to.</summary>
	public enum ClientType
	{
		Login,
		Android,
		GooglePlay,
		Smartphone
	}
}
