using System;
using System.Numerics;
using Delta.Utilities.Helpers;

namespace Delta.Utilities.Datatypes
{
	/// <summary>
	/// A 4x4 transform for row vectors (v * M): rows 1 to 3 are the Right, Up and Front axes, row 4 the
	/// translation. Angles are in degrees; a positive angle turns counterclockwise (seen from +Z for Z).
	/// </summary>
	public struct Matrix : IEquatable<Matrix>
	{
		#region Constants
		public static readonly Matrix Identity = new Matrix(
			1, 0, 0, 0,
			0, 1, 0, 0,
			0, 0, 1, 0,
			0, 0, 0, 1);
		public static readonly Matrix Zero = new Matrix();
		#endregion

		#region Fields
		public float M11, M12, M13, M14;
		public float M21, M22, M23, M24;
		public float M31, M32, M33, M34;
		public float M41, M42, M43, M44;
		#endregion

		#region Properties
		public Vector Right
		{
			get
			{
				return new Vector(M11, M12, M13);
			}
			set
			{
				M11 = value.X;
				M12 = value.Y;
				M13 = value.Z;
			}
		}

		public Vector Up
		{
			get
			{
				return new Vector(M21, M22, M23);
			}
			set
			{
				M21 = value.X;
				M22 = value.Y;
				M23 = value.Z;
			}
		}

		public Vector Front
		{
			get
			{
				return new Vector(M31, M32, M33);
			}
			set
			{
				M31 = value.X;
				M32 = value.Y;
				M33 = value.Z;
			}
		}

		public Vector Translation
		{
			get
			{
				return new Vector(M41, M42, M43);
			}
			set
			{
				M41 = value.X;
				M42 = value.Y;
				M43 = value.Z;
			}
		}

		/// <summary>The scale factors on the diagonal, as CreateScale stores them.</summary>
		public Vector Scaling
		{
			get
			{
				return new Vector(M11, M22, M33);
			}
			set
			{
				M11 = value.X;
				M22 = value.Y;
				M33 = value.Z;
			}
		}

		/// <summary>The inverse transform (Zero if the matrix cannot be inverted).</summary>
		public Matrix Inverse
		{
			get
			{
				Matrix4x4 inverse;
				return Matrix4x4.Invert(ToNumerics(), out inverse) ? FromNumerics(inverse) : Zero;
			}
		}
		#endregion

		#region Constructors
		public Matrix(
			float m11, float m12, float m13, float m14,
			float m21, float m22, float m23, float m24,
			float m31, float m32, float m33, float m34,
			float m41, float m42, float m43, float m44)
		{
			M11 = m11; M12 = m12; M13 = m13; M14 = m14;
			M21 = m21; M22 = m22; M23 = m23; M24 = m24;
			M31 = m31; M32 = m32; M33 = m33; M34 = m34;
			M41 = m41; M42 = m42; M43 = m43; M44 = m44;
		}
		#endregion

		#region Creation
		public static Matrix CreateScale(float scale)
		{
			return CreateScale(new Vector(scale, scale, scale));
		}

		public static Matrix CreateScale(Vector scale)
		{
			Matrix result = Identity;
			result.Scaling = scale;
			return result;
		}

		public static Matrix CreateTranslation(Vector position)
		{
			Matrix result = Identity;
			result.Translation = position;
			return result;
		}

		/// <summary>Turns about the Z axis by degrees, counterclockwise seen from +Z (UnitX towards UnitY).</summary>
		public static Matrix CreateRotationZ(float degrees)
		{
			float cos = MathHelper.Cos(degrees), sin = MathHelper.Sin(degrees);
			Matrix result = Identity;
			result.M11 = cos;
			result.M12 = sin;
			result.M21 = -sin;
			result.M22 = cos;
			return result;
		}

		/// <summary>Turns about the X axis by degrees (UnitY towards UnitZ).</summary>
		public static Matrix CreateRotationX(float degrees)
		{
			float cos = MathHelper.Cos(degrees), sin = MathHelper.Sin(degrees);
			Matrix result = Identity;
			result.M22 = cos;
			result.M23 = sin;
			result.M32 = -sin;
			result.M33 = cos;
			return result;
		}

		/// <summary>Turns about the Y axis by degrees (UnitZ towards UnitX).</summary>
		public static Matrix CreateRotationY(float degrees)
		{
			float cos = MathHelper.Cos(degrees), sin = MathHelper.Sin(degrees);
			Matrix result = Identity;
			result.M11 = cos;
			result.M13 = -sin;
			result.M31 = sin;
			result.M33 = cos;
			return result;
		}

		/// <summary>Rz * Ry * Rx in column notation: turns about X first, then Y, then Z (degrees).</summary>
		public static Matrix CreateRotationZYX(float xDegrees, float yDegrees, float zDegrees)
		{
			return CreateRotationX(xDegrees) * CreateRotationY(yDegrees) * CreateRotationZ(zDegrees);
		}
		#endregion

		#region Operators
		/// <summary>First a, then b (for row vectors).</summary>
		public static void Multiply(ref Matrix a, ref Matrix b, ref Matrix result)
		{
			result = FromNumerics(a.ToNumerics() * b.ToNumerics());
		}

		public static Matrix operator *(Matrix a, Matrix b)
		{
			Matrix result = new Matrix();
			Multiply(ref a, ref b, ref result);
			return result;
		}

		/// <summary>The position transformed by the matrix (translation included).</summary>
		public static Vector operator *(Matrix matrix, Vector position)
		{
			return new Vector(
				position.X * matrix.M11 + position.Y * matrix.M21 + position.Z * matrix.M31 + matrix.M41,
				position.X * matrix.M12 + position.Y * matrix.M22 + position.Z * matrix.M32 + matrix.M42,
				position.X * matrix.M13 + position.Y * matrix.M23 + position.Z * matrix.M33 + matrix.M43);
		}

		public static bool operator ==(Matrix a, Matrix b)
		{
			return a.ToNumerics() == b.ToNumerics();
		}

		public static bool operator !=(Matrix a, Matrix b)
		{
			return !(a == b);
		}
		#endregion

		#region Methods
		public bool Equals(Matrix other)
		{
			return this == other;
		}

		public override bool Equals(object obj)
		{
			return obj is Matrix && this == (Matrix)obj;
		}

		public override int GetHashCode()
		{
			return ToNumerics().GetHashCode();
		}

		private Matrix4x4 ToNumerics()
		{
			return new Matrix4x4(M11, M12, M13, M14, M21, M22, M23, M24, M31, M32, M33, M34, M41, M42, M43, M44);
		}

		private static Matrix FromNumerics(Matrix4x4 m)
		{
			return new Matrix(m.M11, m.M12, m.M13, m.M14, m.M21, m.M22, m.M23, m.M24,
				m.M31, m.M32, m.M33, m.M34, m.M41, m.M42, m.M43, m.M44);
		}
		#endregion
	}
}
