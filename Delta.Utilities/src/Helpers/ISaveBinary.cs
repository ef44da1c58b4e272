using System.IO;

namespace Delta.Utilities.Helpers
{
	/// <summary>Data that can write itself to a binary stream.</summary>
	public interface ISaveBinary
	{
		void Save(BinaryWriter writer);
	}
}
