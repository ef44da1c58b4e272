using System;
using System.IO;

using Delta.Utilities.Helpers;


namespace Delta.Utilities.Datatypes.Collisions
{
	/// <summary>
	/// Defines a sphere for collision testing with other 
	/// BoundingSphere objects and BoundingBox.
	/// </summary>
	[Serializable]
	public struct BoundingSphere : ISaveBinary, IEquatable<BoundingSphere>
	{
		/// <summary>
        /// The center of this BoundingSphere in model space.
        /// </summary>
        public Vector Center;

        /// <summary>
        /// The radius of this BoundingSphere (model space).
        /// </summary>
        public float Radius;

        /// <summary>
        /// Constructs a BoundingSphere from a given center and radius.
        /// </summary>
        /// <param name="setCenter">The center of this BoundingSphere in model space.</param>
        /// <param name="setRadius">The radius of this BoundingSphere (model space).</param>
        public BoundingSphere(Vector setCenter, float setRadius)
        {
            Center = setCenter;
			Radius = setRadius;
        }

		/// <summary>
		/// Writes the center, then the radius; a reader must consume them in that order.
		/// </summary>
		public void Save(BinaryWriter writer)
		{
            Center.Save(writer);
			
			writer.Write(Radius);
		}
		
		public bool Equals(BoundingSphere other)
		{
			// Exact float comparison with no tolerance.
			return Center == other.Center && Radius == other.Radius;
		}

		public override bool Equals(Object obj)
		{
			if (obj is BoundingSphere)
			{
				return this.Equals((BoundingSphere)obj);
			}

			// For null or any other type this is ValueType equality, which returns false.
			return base.Equals(obj);
		}

		public override int GetHashCode()
		{
            // Equal spheres produce equal hashes, as Equals requires.
            return Center.GetHashCode() ^ Radius.GetHashCode();
		}
	}
}
