/*
 * Packs network values into fixed-point integers. Positions and orientations become 16-bit values
 * scaled by a range constant, controller input becomes one speed byte plus an orientation, and two
 * flags share one byte. Each Read method must be called in the same order as its Write
 * counterpart, because no tags or lengths are written.
 */
using System.IO;
using Delta.Utilities.Datatypes;

namespace SoulcraftArena.Helpers
{
    /// <summary>
    /// This helper class contains methods for writing compressed vectors or floats to a BinaryWriter and reading them from BinaryReader.
    /// Positions are expected in the typical onscreen range of -200 to 200.
    /// </summary>
    public static class CompressionHelper
    {
        public const float PositionRange = 200.0f;
        /// <summary>
        /// This gives about 163.8 steps per unit. A position of 100 is stored as 16383 and read
        /// back as about 99.997, and the casts to short truncate toward zero.
        /// </summary>
        public const float ShortPositionCompression = short.MaxValue / PositionRange;

        public const float OrientationRange = 1000.0f; // it should be higher because you can rotate many times
        /// <summary>
        /// This gives about 32.8 steps per unit, so orientations within ±1000 fit in a short.
        /// </summary>
        public const float ShortOrientationCompression = short.MaxValue / OrientationRange;

        public const float SpeedRange = 1.0f;
        public const float ByteSpeedCompression = 127.0f;

        public static void WriteCompressedPosition(BinaryWriter writer, Vector position)
        {
            writer.Write((short)(position.X * ShortPositionCompression));
            writer.Write((short)(position.Y * ShortPositionCompression));
        }

        /// <summary>
        /// Only X and Y are on the wire, so the caller supplies Z. The two reads run left to right,
        /// X first, which matches the write order.
        /// </summary>
        public static Vector ReadCompressedPosition(BinaryReader reader, float oldZ)
        {
            return new Vector(reader.ReadInt16() / ShortPositionCompression, reader.ReadInt16() / ShortPositionCompression, oldZ);
        }

        public static void WriteCompressedOrientation(BinaryWriter writer, float orientation)
        {
            writer.Write((short)(orientation * ShortOrientationCompression));
        }

        public static float ReadCompressedOrientation(BinaryReader reader)
        {
            return reader.ReadInt16() / ShortOrientationCompression;
        }

        public static void WriteCompressedControllerData(BinaryWriter writer, SoulcraftArena.Controller.ControllerData data)
        {
            // The zero controller state takes one byte, 0x80, and every other state takes three.
            if (data == SoulcraftArena.Controller.ControllerData.Zero)
            {
                writer.Write((byte)0x80);
                return;
            }

            // A speed of 0.5 becomes 63, read back as about 0.496. The 0x7f mask keeps the high
            // bit clear, so no speed byte equals the 0x80 marker.
            writer.Write((byte)(((int)(data.SpeedFactor * ByteSpeedCompression)) & 0x7f));
            WriteCompressedOrientation(writer, data.WantedAngle);
        }

        public static SoulcraftArena.Controller.ControllerData ReadCompressedControllerData(BinaryReader reader)
        {
            var readByte = reader.ReadByte();

            if (readByte == 0x80)
            {
                return SoulcraftArena.Controller.ControllerData.Zero;
            }

            var speedFactor = (readByte & 0x7f) / ByteSpeedCompression;

            return new SoulcraftArena.Controller.ControllerData(ReadCompressedOrientation(reader), speedFactor);
        }

        public static void WriteCompressedBools(BinaryWriter writer, bool param1, bool param2)
        {
            // Bit 0 holds param1 and bit 1 holds param2, the same bits ReadCompressedBools tests.
            var combined = (byte)((param1 ? 1 : 0) | (param2 ? 2 : 0));

            writer.Write(combined);
        }

        public static void ReadCompressedBools(BinaryReader reader, out bool param1, out bool param2)
        {
            var readByte = reader.ReadByte();

            param1 = (readByte & 1) > 0;
            param2 = (readByte & 2) > 0;
        }
    }
}
