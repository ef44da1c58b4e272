/*
 * Holds an RGBA colour as four unclamped floats, writes it as the shared "(R, G, B, A)" text
 * through StringParts and reads it back, and compares colours by exact equality of all four
 * components, which both Equals overloads and GetHashCode follow.
 */
using System;

namespace Delta.Utilities.Datatypes
{
	/// <summary>A colour whose components may exceed 1 (e.g. bright light).</summary>
	public struct PreciseColor : IEquatable<PreciseColor>
	{
		#region Constants
		public static readonly PreciseColor White = new PreciseColor(1, 1, 1);
		public static readonly PreciseColor Green = new PreciseColor(0, 1, 0);
		/// <summary>Marks "no colour given"; no real colour has negative components.</summary>
		public static readonly PreciseColor Unused = new PreciseColor(-1, -1, -1, -1);
		#endregion

		#region Fields
		public float R;
		public float G;
		public float B;
		public float A;
		#endregion

		#region Constructors
		/// <summary>An opaque colour.</summary>
		public PreciseColor(float r, float g, float b)
			: this(r, g, b, 1)
		{
		}

		public PreciseColor(float r, float g, float b, float a)
		{
			R = r;
			G = g;
			B = b;
			A = a;
		}
		#endregion

		#region Methods
		/// <summary>Reads what ToString writes; an empty text gives transparent black.</summary>
		public static PreciseColor FromString(string text)
		{
			// Split gives null for null or whitespace, which yields default(PreciseColor) with all
			// components zero; fewer than three numbers throws IndexOutOfRangeException, and a
			// missing fourth number means opaque, so "(2, 1, 0.5)" gives A = 1.
			float[] values = StringParts.Split(text);
			if (values == null)
			{
				return new PreciseColor();
			}
			return new PreciseColor(values[0], values[1], values[2], values.Length > 3 ? values[3] : 1);
		}

		public override string ToString()
		{
			// Alpha is always written and the numbers use the round-trip format, so FromString
			// gets the same colour back.
			return StringParts.Join(R, G, B, A);
		}

		public static bool operator ==(PreciseColor a, PreciseColor b)
		{
			return a.R == b.R && a.G == b.G && a.B == b.B && a.A == b.A;
		}

		public static bool operator !=(PreciseColor a, PreciseColor b)
		{
			return !(a == b);
		}

		public bool Equals(PreciseColor other)
		{
			return this == other;
		}

		public override bool Equals(object obj)
		{
			return obj is PreciseColor && this == (PreciseColor)obj;
		}

		public override int GetHashCode()
		{
			return HashCode.Combine(R, G, B, A);
		}
		#endregion
	}
}
