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
		/// <summary>
		/// A save to a file and its load (levels, unit, skill and settings files). The callers name it in
		/// several ways; a level saved as Save is read by entities as Editor, a unit file saved as Save has
		/// its scaling stats read as LoadSave, a skill file saved as LocalSave has its values read as Load.
		/// </summary>
		Save = 1,
		SAVE = Save,
		Saving = Save,
		Load = Save,
		LocalSave = Save,
		Static = Save,
		PersistentStorage = Save,
		NewInstance = Save,
		Editor = Save,
		Compiled = Save,
		Asset = Save,
		LoadSave = Save,
		SaveToFile = Save,
		Content = Save,
		XmlFile = Save,
		/// <summary>A copy of one object (a unit's team), kept apart from Save, which the same classes also read.</summary>
		Copy = 2,
	}
}
