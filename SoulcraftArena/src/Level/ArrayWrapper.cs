/*
 * Allocates one byte buffer and exposes it through byte, sbyte, short and float array fields that
 * share one memory offset, with an element count precomputed for each view.
 */
using System.Runtime.InteropServices;

namespace SoulcraftArena.Level
{
  [StructLayout(LayoutKind.Explicit)]
  public class ArrayWrapper
  {
    [FieldOffset(0)]
    public int ByteLength;
    [FieldOffset(4)]
    public int ShortLength;
    [FieldOffset(8)]
    public int FloatLength;

    [FieldOffset(16)]
    public byte[] ByteData;
    [FieldOffset(16)]
    public sbyte[] SignedByteData;
    [FieldOffset(16)]
    public short[] ShortData;
    [FieldOffset(16)]
    public float[] FloatData;

    public ArrayWrapper(int byteCount)
    {
      ByteLength = byteCount;
      // Integer division drops leftover bytes: 10 bytes give ShortLength 5 and FloatLength 2.
      ShortLength = byteCount / 2;
      FloatLength = byteCount / 4;
      ByteData = new byte[byteCount];
    }
  }
}
