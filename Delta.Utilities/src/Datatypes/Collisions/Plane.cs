/*
 * Plane stored as a Normal vector and a Distance term, saved in that order and compared by both
 * fields, with DotCoordinate evaluating the plane expression for a point.
 */
using System;
using System.Diagnostics;
using System.IO;

using Delta.Utilities.Helpers;

namespace Delta.Utilities.Datatypes.Collisions
{
    /// <summary>
    /// Defines a plane.
    /// </summary>
	[DebuggerDisplay("Plane(Normal={Normal.X}, {Normal.Y}, {Normal.Z}, D={D})")]
    [Serializable]
	public struct Plane : ISaveBinary, IEquatable<Plane>
	{
        public Vector Normal;

        public float Distance;

        /// <summary>
        /// Returns Normal * value plus Distance; the Vector-by-Vector product yields a float here,
        /// so the result is one scalar for the given point.
        /// </summary>
        public float DotCoordinate(Vector value)
        {
            return Normal * value + Distance;
        }

        public void Save(BinaryWriter writer)
        {
            Normal.Save(writer);
            writer.Write(Distance);
        }

        #region Public Methods

        public override int GetHashCode()
        {
            return Normal.GetHashCode() ^ Distance.GetHashCode();
        }

        public bool Equals(Plane other)
        {
            return Normal == other.Normal && Distance == other.Distance;
        }

        public override bool Equals(Object obj)
        {
            if (!(obj is Plane))
            {
                return base.Equals(obj);
            }

            return this.Equals((Plane)obj);
        }

        #endregion Public Methods

	}
}
