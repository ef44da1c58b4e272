namespace Delta.Utilities.Xml
{
	/// <summary>
	/// What a load or save through XmlInfo is for; each class reads and writes the attributes that belong
	/// to a mode. The mode of a save is stored in the file and read back by the loading XmlInfo.
	/// </summary>
	public enum LoadSaveMode
	{
		/// <summary>Plain load of content (the mode of a file that stores none).</summary>
		Default = 0,
		Normal = Default,
		Write = Default,
		Save = 1,
		SAVE = Save,
		Saving = Save,
		Load = 2,
		LocalSave = 3,
		Static = 4,
		PersistentStorage = 5,
		NewInstance = 6,
		Editor = 7,
		Compiled = 8,
		Asset = 9,
		Copy = 10,
		LoadSave = 11,
		SaveToFile = 12,
		Content = 13,
		XmlFile = 14,
	}
}
