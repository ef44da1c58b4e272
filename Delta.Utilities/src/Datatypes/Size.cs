/*
 * Holds a width and height as floats, with half sizes, the aspect ratio, component-wise addition,
 * scaling by a factor and exact equality. It writes and reads the shared "(Width, Height)" text
 * form through StringParts.
 */
using System;

namespace Delta.Utilities.Datatypes
{
	/// <summary>Width and height, e.g. of a screen area in normalized units.</summary>
	public struct Size : IEquatable<Size>
	{
		#region Constants
		public static readonly Size Zero = new Size(0, 0);
		public static readonly Size One = new Size(1, 1);
		#endregion

		#region Fields
		public float Width;
		public float Height;
		#endregion

		#region Properties
		public float WidthHalf
		{
			get
			{
				return Width * 0.5f;
			}
		}

		public float HeightHalf
		{
			get
			{
				return Height * 0.5f;
			}
		}

		/// <summary>Width divided by height.</summary>
		public float Aspect
		{
			get
			{
				// A height of zero gives infinity, or NaN when the width is zero too, since float
				// division does not throw.
				return Width / Height;
			}
		}
		#endregion

		#region Constructors
		/// <summary>A square.</summary>
		public Size(float widthAndHeight)
			: this(widthAndHeight, widthAndHeight)
		{
		}

		public Size(float width, float height)
		{
			Width = width;
			Height = height;
		}
		#endregion

		#region Operators
		public static Size operator +(Size a, Size b)
		{
			return new Size(a.Width + b.Width, a.Height + b.Height);
		}

		public static Size operator *(Size size, float factor)
		{
			return new Size(size.Width * factor, size.Height * factor);
		}

		public static Size operator /(Size size, float divisor)
		{
			// A divisor of zero gives infinite or NaN components rather than an exception.
			return new Size(size.Width / divisor, size.Height / divisor);
		}

		public static bool operator ==(Size a, Size b)
		{
			return a.Width == b.Width && a.Height == b.Height;
		}

		public static bool operator !=(Size a, Size b)
		{
			return !(a == b);
		}

		/// <summary>Width becomes X, height becomes Y.</summary>
		public static explicit operator Point(Size size)
		{
			return new Point(size.Width, size.Height);
		}
		#endregion

		#region Methods
		/// <summary>Reads what ToString writes; an empty text gives Zero.</summary>
		public static Size FromString(string text)
		{
			float[] values = StringParts.Split(text);
			// Null or whitespace gives Zero. A single number throws IndexOutOfRangeException, and
			// numbers after the second are ignored, so "(3, 2, 9)" reads as 3 by 2.
			return values == null ? Zero : new Size(values[0], values[1]);
		}

		public override string ToString()
		{
			// Uses the round-trip number format, so FromString restores the exact width and
			// height.
			return StringParts.Join(Width, Height);
		}

		public bool Equals(Size other)
		{
			return this == other;
		}

		public override bool Equals(object obj)
		{
			return obj is Size && this == (Size)obj;
		}

		public override int GetHashCode()
		{
			return HashCode.Combine(Width, Height);
		}
		#endregion
	}
}
