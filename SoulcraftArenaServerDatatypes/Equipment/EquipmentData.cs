using System.IO;

namespace SoulcraftArenaServerDatatypes.Equipment
{
	/// <summary>
	/// One entry of the equipment the server offers: ids and price, the equipment itself as XML.
	/// </summary>
	public class EquipmentData : INetworkData
	{
		public int Id { get; set; }

		public EquipmentType Type { get; set; }

		public int Version { get; set; }

		public int SellGoldPrice { get; set; }

		public string XmlData { get; set; }

		#region INetworkData
		public void WriteToStream(BinaryWriter writer, ReadWriteMode mode)
		{
			writer.Write(Id);
			writer.Write((byte)Type);
			writer.Write(Version);
			writer.Write(SellGoldPrice);
			writer.Write(XmlData ?? "");
		}

		public void ReadFromStream(BinaryReader reader, ReadWriteMode mode)
		{
			Id = reader.ReadInt32();
			Type = (EquipmentType)reader.ReadByte();
			Version = reader.ReadInt32();
			SellGoldPrice = reader.ReadInt32();
			XmlData = reader.ReadString();
		}
		#endregion
	}
}
