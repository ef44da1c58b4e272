using System.IO;

namespace SoulcraftArenaServerDatatypes
{
	/// <summary>
	/// Data that can be sent over the network. ReadFromStream reads exactly what WriteToStream
	/// wrote in the same mode. Implementers that are created from a type name need a public
	/// parameterless constructor.
	/// </summary>
	public interface INetworkData
	{
		void WriteToStream(BinaryWriter writer, ReadWriteMode mode);

		void ReadFromStream(BinaryReader reader, ReadWriteMode mode);
	}
}
