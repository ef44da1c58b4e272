using System;
using System.Globalization;
using System.IO;

using Delta.Utilities.Helpers;


namespace Delta.Utilities.Datatypes
{
	/// <summary>3D vector of floats; also used for positions, scales and rotation angles (degrees).</summary>
	[Serializable]
	public struct Vector : ISaveBinary, IEquatable<Vector>
	{
		#region Constants
		public static readonly Vector Zero = new Vector(0f, 0f, 0f);
		public static readonly Vector One = new Vector(1f, 1f, 1f);
		public static readonly Vector Half = new Vector(0.5f, 0.5f, 0.5f);
		public static readonly Vector UnitX = new Vector(1f, 0f, 0f);
		public static readonly Vector UnitY = new Vector(0f, 1f, 0f);
		public static readonly Vector UnitZ = new Vector(0f, 0f, 1f);
		#endregion

		#region Fields
		public float X;
		public float Y;
		public float Z;
		#endregion

		#region Constructors
		public Vector(float setX, float setY, float setZ)
		{
			X = setX;
			Y = setY;
			Z = setZ;
		}

		public Vector(Point setXY, float setZ)
			: this(setXY.X, setXY.Y, setZ)
		{
		}

		public Vector(Point setXY)
			: this(setXY.X, setXY.Y, 0f)
		{
		}
		#endregion

		#region Properties
		public float Length
		{
			get
			{
				return (float)Math.Sqrt(LengthSquared);
			}
		}

		public float LengthSquared
		{
			get
			{
				return X * X + Y * Y + Z * Z;
			}
		}

		/// <summary>True if the length is 1 (within float precision).</summary>
		public bool IsNormalized
		{
			get
			{
				return Math.Abs(LengthSquared - 1f) < 0.0001f;
			}
		}
		#endregion

		#region Operators
		public static Vector operator +(Vector value1, Vector value2)
		{
			return new Vector(value1.X + value2.X, value1.Y + value2.Y, value1.Z + value2.Z);
		}

		public static Vector operator -(Vector value1, Vector value2)
		{
			return new Vector(value1.X - value2.X, value1.Y - value2.Y, value1.Z - value2.Z);
		}

		public static Vector operator -(Vector value)
		{
			return new Vector(-value.X, -value.Y, -value.Z);
		}

		public static Vector operator *(Vector value, float factor)
		{
			return new Vector(value.X * factor, value.Y * factor, value.Z * factor);
		}

		public static Vector operator *(float factor, Vector value)
		{
			return value * factor;
		}

		/// <summary>Dot product.</summary>
		public static float operator *(Vector value1, Vector value2)
		{
			return Dot(value1, value2);
		}

		public static Vector operator /(Vector value, float divisor)
		{
			return new Vector(value.X / divisor, value.Y / divisor, value.Z / divisor);
		}

		public static bool operator ==(Vector value1, Vector value2)
		{
			return value1.X == value2.X && value1.Y == value2.Y && value1.Z == value2.Z;
		}

		public static bool operator !=(Vector value1, Vector value2)
		{
			return !(value1 == value2);
		}
		#endregion

		#region Static Methods
		public static float Dot(Vector value1, Vector value2)
		{
			return value1.X * value2.X + value1.Y * value2.Y + value1.Z * value2.Z;
		}

		public static Vector Cross(Vector value1, Vector value2)
		{
			return new Vector(
				value1.Y * value2.Z - value1.Z * value2.Y,
				value1.Z * value2.X - value1.X * value2.Z,
				value1.X * value2.Y - value1.Y * value2.X);
		}

		public static float Distance(Vector value1, Vector value2)
		{
			return (value1 - value2).Length;
		}

		public static float DistanceSquared(Vector value1, Vector value2)
		{
			return (value1 - value2).LengthSquared;
		}

		public static void DistanceSquared(ref Vector value1, ref Vector value2, out float result)
		{
			result = (value1 - value2).LengthSquared;
		}

		/// <summary>Returns the vector with length 1 in the same direction (zero stays zero).</summary>
		public static Vector Normalize(Vector value)
		{
			value.Normalize();
			return value;
		}

		/// <summary>Angle from the first vector to the second in degrees.</summary>
		public static float AngleBetweenVectors(Vector value1, Vector value2)
		{
			float lengths = value1.Length * value2.Length;
			if (lengths == 0f)
			{
				return 0f;
			}
			float cosine = MathHelper.Clamp(Dot(value1, value2) / lengths, -1f, 1f);
			float angle = MathHelper.Acos(cosine);
			// Counterclockwise around Z, 0 to 360, so that CreateRotationZ turns the angle back into the direction.
			return Cross(value1, value2).Z < 0 ? 360f - angle : angle;
		}

		public static Vector Min(Vector value1, Vector value2)
		{
			return new Vector(Math.Min(value1.X, value2.X), Math.Min(value1.Y, value2.Y), Math.Min(value1.Z, value2.Z));
		}

		public static Vector Max(Vector value1, Vector value2)
		{
			return new Vector(Math.Max(value1.X, value2.X), Math.Max(value1.Y, value2.Y), Math.Max(value1.Z, value2.Z));
		}

		/// <summary>Limits each component to the range given by min and max.</summary>
		public static void Clamp(ref Vector value, ref Vector min, ref Vector max, out Vector result)
		{
			result = Min(Max(value, min), max);
		}

		/// <summary>The point of the segment from start to end that is nearest to point.</summary>
		public static Vector NearestVectorOnLineSegment(Vector start, Vector end, Vector point)
		{
			Vector segment = end - start;
			float lengthSquared = segment.LengthSquared;
			if (lengthSquared == 0f)
			{
				return start;
			}
			float t = MathHelper.Clamp(Dot(point - start, segment) / lengthSquared);
			return start + segment * t;
		}

		/// <summary>Distance of point to the segment from start to end.</summary>
		public static float DistanceToLineSegment(Vector start, Vector end, Vector point)
		{
			return Distance(point, NearestVectorOnLineSegment(start, end, point));
		}

		/// <summary>The position transformed by the matrix (translation included).</summary>
		public static Vector Transform(Vector position, Matrix matrix)
		{
			return matrix * position;
		}

		public static void Transform(ref Vector position, ref Matrix matrix, ref Vector result)
		{
			result = matrix * position;
		}

		/// <summary>Parses the text ToString writes, "(X, Y, Z)"; empty or invalid text gives Zero.</summary>
		public static Vector FromString(string text)
		{
			if (string.IsNullOrEmpty(text))
			{
				return Zero;
			}
			string[] parts = text.Trim('(', ')', ' ').Split(',');
			float x, y, z;
			if (parts.Length != 3 ||
				!float.TryParse(parts[0], NumberStyles.Float, CultureInfo.InvariantCulture, out x) ||
				!float.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out y) ||
				!float.TryParse(parts[2], NumberStyles.Float, CultureInfo.InvariantCulture, out z))
			{
				return Zero;
			}
			return new Vector(x, y, z);
		}

		/// <summary>Reads a vector written by Save.</summary>
		public static Vector LoadProperty(BinaryReader reader)
		{
			return new Vector(reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle());
		}
		#endregion

		#region Methods
		/// <summary>Scales this vector to length 1 (zero stays zero).</summary>
		public void Normalize()
		{
			float length = Length;
			if (length > 0f)
			{
				X /= length;
				Y /= length;
				Z /= length;
			}
		}

		/// <summary>X and Y as a Point, Z is dropped.</summary>
		public Point ToPoint()
		{
			return new Point(X, Y);
		}

		public void Save(BinaryWriter writer)
		{
			writer.Write(X);
			writer.Write(Y);
			writer.Write(Z);
		}

		public void Load(BinaryReader reader)
		{
			X = reader.ReadSingle();
			Y = reader.ReadSingle();
			Z = reader.ReadSingle();
		}

		public bool Equals(Vector other)
		{
			return this == other;
		}

		public override bool Equals(object obj)
		{
			return obj is Vector && Equals((Vector)obj);
		}

		public override int GetHashCode()
		{
			return X.GetHashCode() ^ (Y.GetHashCode() << 2) ^ (Z.GetHashCode() >> 2);
		}

		/// <summary>"(X, Y, Z)" in invariant culture, read back by FromString.</summary>
		public override string ToString()
		{
			return StringParts.Join(X, Y, Z);
		}
		#endregion
	}
}
