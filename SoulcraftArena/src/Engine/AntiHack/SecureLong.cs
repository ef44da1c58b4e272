using System;

namespace SoulcraftArena.Engine.AntiHack
{
	/// <summary>
	/// A long kept masked in memory (gold), so memory scanners don't find its plain value.
	/// </summary>
	public struct SecureLong
	{
		private readonly long key;
		private readonly long maskedValue;

		public SecureLong(long value)
		{
			key = Random.Shared.NextInt64();
			maskedValue = value ^ key;
		}

		public long GetValue()
		{
			return maskedValue ^ key;
		}

		public static implicit operator long(SecureLong value)
		{
			return value.GetValue();
		}

		public static implicit operator SecureLong(long value)
		{
			return new SecureLong(value);
		}

		public override string ToString()
		{
			return GetValue().ToString();
		}
	}
}
