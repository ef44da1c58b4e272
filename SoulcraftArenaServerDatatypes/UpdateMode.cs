namespace SoulcraftArenaServerDatatypes
{
	/// <summary>
	/// The byte in front of each object in an object message.
	/// </summary>
	public enum UpdateMode : byte
	{
		/// <summary>Update of the changing state (ReadWriteMode.Default).</summary>
		Update = 0,
		/// <summary>Update with the full state (ReadWriteMode.Full).</summary>
		Init = 1,
		/// <summary>New object, type name and full state.</summary>
		Create = 2,
		Remove = 3,
	}
}
