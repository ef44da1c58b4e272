namespace SoulcraftArenaServerDatatypes
{
	/// <summary>
	/// What part of an object WriteToStream/ReadFromStream carry. The reader must get the same
	/// mode as the writer. Callers from several versions use different names for the same mode,
	/// so most names below are aliases.
	/// </summary>
	public enum ReadWriteMode
	{
		/// <summary>Only the state that changes: object updates and events.</summary>
		Default = 0,
		/// <summary>The whole object: creation, spawn and everything sent type-tagged.</summary>
		Full = 1,
		/// <summary>Only what others may see of a character.</summary>
		PublicInfo = 2,

		Send = Default,				// Alias of Default (object updates are read with it)
		Initialize = Full,			// Alias of Full (full updates and created objects are read with it)
		Fully = Full,				// Alias of Full
		All = Full,					// Alias of Full
		Networking = Full,			// Alias of Full (events are read with it)
		Network = Full,				// Alias of Full
		Net = Full,					// Alias of Full
		AsMultiplayerState = Full,	// Alias of Full
		Normal = Full,				// Alias of Full
		Client = Full,				// Alias of Full
		ClientAndServer = Full,		// Alias of Full
		WriteToFile = Full,			// Alias of Full
		ServerMessage = Full,		// Alias of Full
		WholeClass = Full,			// Alias of Full
		Global = Full,				// Alias of Full
		Read = Full,				// Alias of Full
		Write = Full,				// Alias of Full
		Permanent = Full,			// Alias of Full
		Data = Full,				// Alias of Full
		Content = Full,				// Alias of Full
		CompleteUpdate = Full,		// Alias of Full
		WorldState = Full,			// Alias of Full
		World = Full,				// Alias of Full
		RemoteRequest = Full,		// Alias of Full
	}
}
