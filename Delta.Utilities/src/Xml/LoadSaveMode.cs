namespace Delta.Utilities.Xml
{
	/// <summary>
	/// What a load or save through XmlInfo is for; each class reads and writes the attributes that belong
	/// to a mode. The mode of a save is stored in the file and read back by the loading XmlInfo.
	/// </summary>
	public enum LoadSaveMode
	{
		/// <summary>
		/// A load or save of content or a file (levels, unit, skill and settings files). The callers name
		/// it in several ways: a level saved as Save is read by entities as Editor and by models as the
		/// default, a unit file saved as Save has its scaling stats read as LoadSave, a skill file saved
		/// as LocalSave has its values read as Load.
		/// </summary>
		Default = 0,
		Normal = Default,
		Write = Default,
		Save = Default,
		SAVE = Default,
		Saving = Default,
		Load = Default,
		LocalSave = Default,
		Static = Default,
		PersistentStorage = Default,
		NewInstance = Default,
		Editor = Default,
		Compiled = Default,
		Asset = Default,
		LoadSave = Default,
		SaveToFile = Default,
		Content = Default,
		XmlFile = Default,
		/// <summary>A copy of one object (a unit's team), kept apart from the file mode, which the same classes also read.</summary>
		Copy = 1,
	}
}
