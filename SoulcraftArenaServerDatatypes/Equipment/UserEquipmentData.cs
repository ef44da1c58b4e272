using System.IO;

namespace SoulcraftArenaServerDatatypes.Equipment
{
	/// <summary>
	/// A piece of equipment a user owns. Ids of -1 mean none.
	/// </summary>
	public class UserEquipmentData : INetworkData
	{
		/// <summary>Id of the owned entry; -1 if the user does not own the equipment.</summary>
		public int EquipmentOwnerId { get; set; }

		/// <summary>Id of the equipment (EquipmentData.Id).</summary>
		public int EquipmentId { get; set; }

		/// <summary>Character it is equipped on, -1 for none.</summary>
		public int CharacterId { get; set; }

		public int Stacks { get; set; }

		public UserEquipmentData()
		{
			EquipmentOwnerId = -1;
			EquipmentId = -1;
			CharacterId = -1;
		}

		#region INetworkData
		public void WriteToStream(BinaryWriter writer, ReadWriteMode mode)
		{
			writer.Write(EquipmentOwnerId);
			writer.Write(EquipmentId);
			writer.Write(CharacterId);
			writer.Write(Stacks);
		}

		public void ReadFromStream(BinaryReader reader, ReadWriteMode mode)
		{
			EquipmentOwnerId = reader.ReadInt32();
			EquipmentId = reader.ReadInt32();
			CharacterId = reader.ReadInt32();
			Stacks = reader.ReadInt32();
		}
		#endregion
	}
}
