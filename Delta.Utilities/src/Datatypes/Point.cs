using System;
using Delta.Utilities.Helpers;

namespace Delta.Utilities.Datatypes
{
	/// <summary>A 2D position or direction (screen positions in normalized units, or planar math).</summary>
	public struct Point : IEquatable<Point>
	{
		#region Constants
		public static readonly Point Zero = new Point(0, 0);
		/// <summary>The screen centre in normalized units.</summary>
		public static readonly Point Half = new Point(0.5f, 0.5f);
		#endregion

		#region Fields
		public float X;
		public float Y;
		#endregion

		#region Properties
		public float Length
		{
			get
			{
				return (float)Math.Sqrt(X * X + Y * Y);
			}
		}
		#endregion

		#region Constructors
		public Point(float x, float y)
		{
			X = x;
			Y = y;
		}

		/// <summary>X and Y of the vector; Z is dropped.</summary>
		public Point(Vector vector)
			: this(vector.X, vector.Y)
		{
		}
		#endregion

		#region Operators
		public static Point operator +(Point a, Point b)
		{
			return new Point(a.X + b.X, a.Y + b.Y);
		}

		public static Point operator -(Point a, Point b)
		{
			return new Point(a.X - b.X, a.Y - b.Y);
		}

		/// <summary>Moves the point back by the size (width on X, height on Y).</summary>
		public static Point operator -(Point point, Size size)
		{
			return new Point(point.X - size.Width, point.Y - size.Height);
		}

		public static Point operator -(Point point)
		{
			return new Point(-point.X, -point.Y);
		}

		public static Point operator *(Point point, float factor)
		{
			return new Point(point.X * factor, point.Y * factor);
		}

		public static bool operator ==(Point a, Point b)
		{
			return a.X == b.X && a.Y == b.Y;
		}

		public static bool operator !=(Point a, Point b)
		{
			return !(a == b);
		}
		#endregion

		#region Static methods
		public static float Dot(Point a, Point b)
		{
			return a.X * b.X + a.Y * b.Y;
		}

		public static float Distance(Point a, Point b)
		{
			return (a - b).Length;
		}

		public static float DistanceSquared(Point a, Point b)
		{
			return Dot(a - b, a - b);
		}

		/// <summary>The point scaled to length 1 (Zero stays Zero).</summary>
		public static Point Normalize(Point point)
		{
			float length = point.Length;
			return length == 0 ? Zero : point * (1 / length);
		}

		/// <summary>
		/// Angle in degrees (0 to 360) by which Rotate turns (0, 1) into the direction of the point, so a
		/// point turned by GetRotation(d) lies along d.
		/// </summary>
		public static float GetRotation(Point direction)
		{
			float degrees = MathHelper.Atan(-direction.X, direction.Y);
			return degrees < 0 ? degrees + 360 : degrees;
		}

		/// <summary>The point transformed by the matrix in the XY plane (translation included).</summary>
		public static void Transform(ref Point point, ref Matrix matrix, out Point result)
		{
			result = new Point(
				point.X * matrix.M11 + point.Y * matrix.M21 + matrix.M41,
				point.X * matrix.M12 + point.Y * matrix.M22 + matrix.M42);
		}

		/// <summary>Reads what ToString writes; an empty text gives Zero.</summary>
		public static Point FromString(string text)
		{
			float[] values = StringParts.Split(text);
			return values == null ? Zero : new Point(values[0], values[1]);
		}
		#endregion

		#region Methods
		/// <summary>Turns this point about the origin by the angle in degrees (counterclockwise for a Y-up view).</summary>
		public void Rotate(float degrees)
		{
			float cos = MathHelper.Cos(degrees);
			float sin = MathHelper.Sin(degrees);
			float x = X * cos - Y * sin;
			Y = X * sin + Y * cos;
			X = x;
		}

		/// <summary>A point in the same direction with the given length (Zero stays Zero).</summary>
		public Point Resize(float length)
		{
			return Normalize(this) * length;
		}

		public override string ToString()
		{
			return StringParts.Join(X, Y);
		}

		public bool Equals(Point other)
		{
			return this == other;
		}

		public override bool Equals(object obj)
		{
			return obj is Point && this == (Point)obj;
		}

		public override int GetHashCode()
		{
			return HashCode.Combine(X, Y);
		}
		#endregion
	}
}
