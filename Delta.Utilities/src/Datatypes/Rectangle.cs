/*
 * Holds an axis-aligned rectangle as a corner plus a size in floats. The edge, corner and centre
 * properties are computed from those four fields on each read, so setting Top, Position or Size
 * changes only the fields they name. Both hit tests count the border as inside, and equality
 * compares all four fields exactly.
 */
using System;

namespace Delta.Utilities.Datatypes
{
	/// <summary>An axis-aligned rectangle given by its top left corner (X, Y) and its size; Y grows downwards.</summary>
	public struct Rectangle : IEquatable<Rectangle>
	{
		#region Constants
		public static readonly Rectangle Zero = new Rectangle(0, 0, 0, 0);
		/// <summary>The whole normalized screen area.</summary>
		public static readonly Rectangle One = new Rectangle(0, 0, 1, 1);
		#endregion

		#region Fields
		public float X;
		public float Y;
		public float Width;
		public float Height;
		#endregion

		#region Properties
		public float Left
		{
			get
			{
				return X;
			}
		}

		public float Top
		{
			get
			{
				return Y;
			}
			// Only Y changes and Height stays, so Bottom moves by the same amount as Top.
			set
			{
				Y = value;
			}
		}

		public float Right
		{
			get
			{
				return X + Width;
			}
		}

		public float Bottom
		{
			get
			{
				return Y + Height;
			}
		}

		/// <summary>Top left corner.</summary>
		public Point Position
		{
			get
			{
				return new Point(X, Y);
			}
			set
			{
				X = value.X;
				Y = value.Y;
			}
		}

		public Point TopLeft
		{
			get
			{
				return Position;
			}
		}

		public Point Center
		{
			get
			{
				// E.g. X 0.2 and Width 0.4 give a centre X of 0.4.
				return new Point(X + Width * 0.5f, Y + Height * 0.5f);
			}
		}

		public Size Size
		{
			get
			{
				return new Size(Width, Height);
			}
			set
			{
				Width = value.Width;
				Height = value.Height;
			}
		}
		#endregion

		#region Constructors
		public Rectangle(float x, float y, float width, float height)
		{
			X = x;
			Y = y;
			Width = width;
			Height = height;
		}

		public Rectangle(Point position, Size size)
			: this(position.X, position.Y, size.Width, size.Height)
		{
		}
		#endregion

		#region Methods
		/// <summary>True if the point lies inside the rectangle or on its border.</summary>
		public bool Intersects(Point point)
		{
			return point.X >= X && point.X <= Right && point.Y >= Y && point.Y <= Bottom;
		}

		/// <summary>True if the circle around center with that radius touches the rectangle.</summary>
		public bool Intersects(Point center, float radius)
		{
			// Clamping the circle's centre into the rectangle gives the rectangle's nearest point,
			// which is the centre itself when it lies inside; e.g. rectangle (0, 0, 1, 1) and
			// centre (2, 0.5) give (1, 0.5).
			float nearestX = Math.Max(X, Math.Min(center.X, Right));
			float nearestY = Math.Max(Y, Math.Min(center.Y, Bottom));
			float dx = center.X - nearestX;
			float dy = center.Y - nearestY;
			// Squared lengths avoid a square root. In the example, dx is 1 and the radius is 1, so
			// 1 <= 1 and a circle that only touches the edge still counts as intersecting.
			return dx * dx + dy * dy <= radius * radius;
		}

		public static bool operator ==(Rectangle a, Rectangle b)
		{
			return a.X == b.X && a.Y == b.Y && a.Width == b.Width && a.Height == b.Height;
		}

		public static bool operator !=(Rectangle a, Rectangle b)
		{
			return !(a == b);
		}

		public bool Equals(Rectangle other)
		{
			return this == other;
		}

		public override bool Equals(object obj)
		{
			return obj is Rectangle && this == (Rectangle)obj;
		}

		public override int GetHashCode()
		{
			return HashCode.Combine(X, Y, Width, Height);
		}
		#endregion
	}
}
