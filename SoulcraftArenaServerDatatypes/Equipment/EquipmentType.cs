namespace SoulcraftArenaServerDatatypes.Equipment
{
	/// <summary>
	/// Kind of equipment, one per equipment data class. Sent as one byte, parsed by name from XML.
	/// </summary>
	public enum EquipmentType : byte
	{
		Hero,
		Item,
		Titan,
		Skin,
		Bundle,
		EnumLength,
	}
}
