/*
 * Writes an EquipmentData and a UserEquipmentData in Full mode to one stream, followed by the int
 * 99, then reads both back in the same order. The fields must match and the next int must be 99,
 * so each read consumes exactly the bytes its write produced.
 */
using System.IO;
using SoulcraftArenaServerDatatypes;
using SoulcraftArenaServerDatatypes.Equipment;
using Xunit;

public class ServerDatatypesTests
{
	[Fact]
	public void EquipmentDataReadsBackWhatWasWritten()
	{
		var stream = new MemoryStream();
		var writer = new BinaryWriter(stream);
		new EquipmentData { Id = 7, Type = EquipmentType.Titan, Version = 3, SellGoldPrice = 250, XmlData = "<Titan Name=\"x\" />" }.WriteToStream(writer, ReadWriteMode.Full);
		new UserEquipmentData { EquipmentOwnerId = 12, EquipmentId = 7, CharacterId = -1, Stacks = 4 }.WriteToStream(writer, ReadWriteMode.Full);
		writer.Write(99);

		stream.Position = 0;
		var reader = new BinaryReader(stream);
		var equipment = new EquipmentData();
		equipment.ReadFromStream(reader, ReadWriteMode.Full);
		var owned = new UserEquipmentData();
		owned.ReadFromStream(reader, ReadWriteMode.Full);

		Assert.Equal((7, EquipmentType.Titan, 3, 250, "<Titan Name=\"x\" />"), (equipment.Id, equipment.Type, equipment.Version, equipment.SellGoldPrice, equipment.XmlData));
		Assert.Equal((12, 7, -1, 4), (owned.EquipmentOwnerId, owned.EquipmentId, owned.CharacterId, owned.Stacks));
		Assert.Equal(99, reader.ReadInt32());
	}

}
