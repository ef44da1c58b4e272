using System.IO;

namespace Delta.Utilities.Helpers.Networking
{
	/// <summary>
	/// Compact numbers for network streams: a number below the limit takes one byte (or two), any other
	/// is written as the escape value followed by the full int.
	/// </summary>
	public static class StreamHelper
	{
		#region Methods
		public static void WriteNumberMostlySmallerThan255(this BinaryWriter writer, int number)
		{
			if (number >= 0 && number < byte.MaxValue)
			{
				writer.Write((byte)number);
			}
			else
			{
				writer.Write(byte.MaxValue);
				writer.Write(number);
			}
		}

		public static int ReadNumberMostlySmallerThan255(this BinaryReader reader)
		{
			byte number = reader.ReadByte();
			return number < byte.MaxValue ? number : reader.ReadInt32();
		}

		public static void WriteNumberMostlySmallerThan16Bit(this BinaryWriter writer, int number)
		{
			if (number >= 0 && number < ushort.MaxValue)
			{
				writer.Write((ushort)number);
			}
			else
			{
				writer.Write(ushort.MaxValue);
				writer.Write(number);
			}
		}

		public static int ReadNumberMostlySmallerThan16Bit(this BinaryReader reader)
		{
			ushort number = reader.ReadUInt16();
			return number < ushort.MaxValue ? number : reader.ReadInt32();
		}
		#endregion
	}
}
