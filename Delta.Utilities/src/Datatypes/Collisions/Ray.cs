/*
 * Ray made of a start Position and a Direction, compared field by field with the Vector equality
 * operator, hashed by XOR of both, and saved as Position then Direction.
 */
using System;
using System.Diagnostics;
using System.IO;

using Delta.Utilities.Helpers;


namespace Delta.Utilities.Datatypes.Collisions
{
    /// <summary>
    /// Defines a ray
    /// </summary>
	[DebuggerDisplay("Ray(RayStart={RayStart.X}, {RayStart.Y}, {RayStart.Z}, Direction=({Direction.X}, {Direction.Y}, {Direction.Z})")]
    [Serializable]
    public struct Ray : ISaveBinary, IEquatable<Ray>
    {
        public Vector Position;
        public Vector Direction;

        public Ray(Vector rayStart, Vector direction)
        {
            Position = rayStart;
            Direction = direction;
        }

        public static bool operator ==(Ray value1, Ray value2)
        {
            return ((value1.Position == value2.Position) && (value1.Direction == value2.Direction));
        }

        public static bool operator !=(Ray value1, Ray value2)
        {
            return !(value1 == value2);
        }

        #region Public Methods

        public bool Equals(Ray other)
        {
            return (this == other);
        }

        /// <summary>
        /// Returns false for null or any non-Ray object, unlike the box and plane types, which fall
        /// back to base.Equals.
        /// </summary>
        public override bool Equals(Object obj)
        {
            var result = false;
            if (obj is Ray)
            {
                result = Equals((Ray)obj);
            }

            return result;
        }

        /// <summary>
        /// XOR makes the hash symmetric, so swapping Position and Direction gives the same hash;
        /// Equals still tells them apart.
        /// </summary>
        public override int GetHashCode()
        {
            return Position.GetHashCode() ^ Direction.GetHashCode();
        }

        public override string ToString()
        {
            return "(Position:" + Position + " Direction:" + Direction + ")";
        }

		public void Save(BinaryWriter writer)
		{
            Position.Save(writer);
            Direction.Save(writer);
		}

        #endregion Public Methods

    }
}
