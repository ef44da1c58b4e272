namespace SoulcraftArenaServerDatatypes
{
	/// <summary>
	/// How a network object is synced from the server. Global and Relevant objects are sent to
	/// each player they are relevant for, Always ones with their full state every time. Callers
	/// from several versions use different names, so most names below are aliases.
	/// </summary>
	public enum SyncMode
	{
		None = 0,
		Global = 1,
		Relevant = 2,
		Always = 3,

		Server = Global,		// Alias of Global
		ServerOnly = Global,	// Alias of Global
		ClientServer = Global,	// Alias of Global
		Level = Global,			// Alias of Global
		OneTimeSync = Global,	// Alias of Global
		Full = Global,			// Alias of Global
		Multiplayer = Global,	// Alias of Global
		WriteAndSend = Relevant,// Alias of Relevant (units)
	}
}
