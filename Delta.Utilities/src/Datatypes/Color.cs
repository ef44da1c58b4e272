/*
 * A value-type RGBA colour with float components, preset colours, text and binary round trips, and
 * exact component-wise equality; no method clamps, so components outside 0 to 1 are kept as given.
 */
using System;
using System.IO;

namespace Delta.Utilities.Datatypes
{
	/// <summary>A colour with red, green, blue and alpha from 0 to 1.</summary>
	public struct Color : IEquatable<Color>
	{
		#region Constants
		public static readonly Color White = new Color(1, 1, 1);
		public static readonly Color Black = new Color(0, 0, 0);
		public static readonly Color Red = new Color(1, 0, 0);
		public static readonly Color Green = new Color(0, 1, 0);
		public static readonly Color Blue = new Color(0, 0, 1);
		public static readonly Color Yellow = new Color(1, 1, 0);
		public static readonly Color Orange = new Color(1, 0.5f, 0);
		public static readonly Color Grey = new Color(0.5f, 0.5f, 0.5f);
		public static readonly Color Teal = new Color(0, 0.5f, 0.5f);
		public static readonly Color Purple = new Color(0.5f, 0, 0.5f);
		public static readonly Color Gold = new Color(1, 0.84f, 0);
		public static readonly Color LightBlue = new Color(0.5f, 0.75f, 1);
		public static readonly Color LightGrey = new Color(0.75f, 0.75f, 0.75f);
		public static readonly Color LightRed = new Color(1, 0.5f, 0.5f);
		public static readonly Color LightGreen = new Color(0.5f, 1, 0.5f);
		public static readonly Color LightOrange = new Color(1, 0.75f, 0.5f);
		/// <summary>Marks "no colour given"; no real colour has negative components.</summary>
		public static readonly Color Unused = new Color(-1, -1, -1, -1);
		#endregion

		#region Fields
		public float R;
		public float G;
		public float B;
		public float A;
		#endregion

		#region Constructors
		/// <summary>An opaque colour.</summary>
		public Color(float r, float g, float b)
			: this(r, g, b, 1)
		{
		}

		public Color(float r, float g, float b, float a)
		{
			R = r;
			G = g;
			B = b;
			A = a;
		}

		/// <summary>The colour with another alpha.</summary>
		public Color(Color color, float alpha)
			: this(color.R, color.G, color.B, alpha)
		{
		}
		#endregion

		#region Methods
		/// <summary>An opaque colour from components 0 to 255.</summary>
		public static Color FromIntRGB(int r, int g, int b)
		{
			// Each channel is divided by 255 without clamping: 255 gives 1, 128 gives about 0.502,
			// and 300 would give about 1.176.
			return new Color(r / 255f, g / 255f, b / 255f);
		}

		/// <summary>Reads what ToString writes; an empty text gives transparent black.</summary>
		public static Color FromString(string text)
		{
			// Three values make an opaque colour and a fourth sets alpha; the indexing needs at
			// least three values whenever Split returns an array.
			float[] values = StringParts.Split(text);
			if (values == null)
			{
				return new Color();
			}
			return new Color(values[0], values[1], values[2], values.Length > 3 ? values[3] : 1);
		}

		public override string ToString()
		{
			// Alpha is always written, so FromString reads it back as the fourth value instead of
			// defaulting it to 1.
			return StringParts.Join(R, G, B, A);
		}

		public void Save(BinaryWriter writer)
		{
			// Writes four 4-byte floats, 16 bytes, in R, G, B, A order; Load must read them in the
			// same order.
			writer.Write(R);
			writer.Write(G);
			writer.Write(B);
			writer.Write(A);
		}

		public void Load(BinaryReader reader)
		{
			R = reader.ReadSingle();
			G = reader.ReadSingle();
			B = reader.ReadSingle();
			A = reader.ReadSingle();
		}

		public static bool operator ==(Color a, Color b)
		{
			// Compares floats exactly, so a colour with a NaN component never equals itself, while
			// Unused is matched only by all four components being -1.
			return a.R == b.R && a.G == b.G && a.B == b.B && a.A == b.A;
		}

		public static bool operator !=(Color a, Color b)
		{
			return !(a == b);
		}

		public bool Equals(Color other)
		{
			return this == other;
		}

		public override bool Equals(object obj)
		{
			// Only a boxed Color can match; null or any other type gives false.
			return obj is Color && this == (Color)obj;
		}

		public override int GetHashCode()
		{
			return HashCode.Combine(R, G, B, A);
		}
		#endregion
	}
}
