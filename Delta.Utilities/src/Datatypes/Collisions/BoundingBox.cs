/*
 * Axis-aligned box stored as Min and Max corners, built from a point list by per-axis extremes and
 * widened on any flat axis. It tests other boxes and spheres for Disjoint, Contains or Intersects,
 * offers X-Y-only tests that ignore height, converts itself to an enclosing sphere, and saves both
 * corners.
 */
using System;
using System.Collections.Generic;
using System.IO;

using Delta.Utilities.Helpers;


namespace Delta.Utilities.Datatypes.Collisions
{
	[Serializable]
	public struct BoundingBox : ISaveBinary, IEquatable<BoundingBox>
	{
		public Vector Min;
		public Vector Max;
		
		/// <summary>
		/// Needs at least one position, since positions[0] seeds both corners.
		/// </summary>
		public static BoundingBox Create(IList<Vector> positions)
		{
			Vector minVertex = positions[0];
			Vector maxVertex = positions[0];

			for (int i = 1; i < positions.Count; ++i)
			{
				Vector position = positions[i];
				if (position.X < minVertex.X) { minVertex.X = position.X; }
				if (position.Y < minVertex.Y) { minVertex.Y = position.Y; }
				if (position.Z < minVertex.Z) { minVertex.Z = position.Z; }
				if (position.X > maxVertex.X) { maxVertex.X = position.X; }
				if (position.Y > maxVertex.Y) { maxVertex.Y = position.Y; }
				if (position.Z > maxVertex.Z) { maxVertex.Z = position.Z; }
			}
			
			// Make sure that we have non empty bounding boxes
			const float epsilon = 0.0001f;
			if (minVertex.X == maxVertex.X)
			{
				minVertex.X -= epsilon;
				maxVertex.X += epsilon;
			}
			if (minVertex.Y == maxVertex.Y)
			{
				minVertex.Y -= epsilon;
				maxVertex.Y += epsilon;
			}
			if (minVertex.Z == maxVertex.Z)
			{
				minVertex.Z -= epsilon;
				maxVertex.Z += epsilon;
			}
			
			return new BoundingBox(minVertex, maxVertex);
		}

		public BoundingBox(Vector setMin, Vector setMax)
		{
            Min = setMin;
            Max = setMax;
		}

		public bool Equals(BoundingBox other)
		{
			return Min == other.Min && Max == other.Max;
		}

		public override bool Equals(Object obj)
		{
			if (obj is BoundingBox)
			{
				return this.Equals((BoundingBox)obj);
			}

			return base.Equals(obj);
		}

		public override int GetHashCode()
		{
			return Min.GetHashCode() ^ Max.GetHashCode();
		}
		
		/// <summary>
		/// Writes Min then Max; any reader must use the same order.
		/// </summary>
		public void Save(BinaryWriter writer)
		{
            Min.Save(writer);
            Max.Save(writer);
		}

        /// <summary>
        /// Looks only at the ray's Position in X and Y, ignoring Z and Direction; the strict
        /// comparisons count a point on an edge as outside.
        /// </summary>
        public bool ContainsHorizontal(Ray ray)
        {
            return Min.X < ray.Position.X && Max.X > ray.Position.X
                && Min.Y < ray.Position.Y && Max.Y > ray.Position.Y;
        }

        /// <summary>
        /// Same logic as Contains(BoundingBox) without the Z axis. Boxes that only touch, such as
        /// Max.X equal to box.Min.X, are not Disjoint and return Intersects.
        /// </summary>
        public ContainmentType ContainsHorizontal(BoundingBox box)
        {
            // Test X and Y.
            if (Max.X < box.Min.X || Min.X > box.Max.X)
                return ContainmentType.Disjoint;
            if (Max.Y < box.Min.Y || Min.Y > box.Max.Y)
                return ContainmentType.Disjoint;

            // First check if box is wholly contained (yay optimization!). 
            if (Min.X <= box.Min.X && box.Max.X <= Max.X &&
                Min.Y <= box.Min.Y && box.Max.Y <= Max.Y)
                return ContainmentType.Contains;

            return ContainmentType.Intersects;
        }

        /// <summary>
        /// Disjoint if the boxes are separated on any axis, Contains if box lies inside this box on
        /// all three axes, else Intersects.
        /// </summary>
        public ContainmentType Contains(BoundingBox box)
        {
            // Test X and Y.
            if (Max.X < box.Min.X || Min.X > box.Max.X)
                return ContainmentType.Disjoint;
            if (Max.Y < box.Min.Y || Min.Y > box.Max.Y)
                return ContainmentType.Disjoint;
            if (Max.Z < box.Min.Z || Min.Z > box.Max.Z)
                return ContainmentType.Disjoint;

            // First check if box is wholly contained (yay optimization!). 
            if (Min.X <= box.Min.X && box.Max.X <= Max.X &&
                Min.Y <= box.Min.Y && box.Max.Y <= Max.Y &&
                Min.Z <= box.Min.Z && box.Max.Z <= Max.Z)
                return ContainmentType.Contains;

            return ContainmentType.Intersects;
        }

        /// <summary>
        /// Clamping the center into the box finds the box point nearest to it, and squared values
        /// avoid a square root. Box (0,0,0)-(10,10,10) with center (11,5,5) and radius 2 clamps to
        /// (10,5,5); distance squared 1 is not above 4, and the center is not 2 inside every face,
        /// so Intersects. Center (5,5,5) with radius 2 gives Contains.
        /// </summary>
        public ContainmentType Contains(BoundingSphere sphere)
        {
            // Check if the distance from sphere.Center to the box is bigger than sphere.Radius.
            float distanceSquared = 0;
            Vector clampedCenter = Vector.Zero;
            Vector.Clamp(ref sphere.Center, ref Min, ref Max, out clampedCenter);
            Vector.DistanceSquared(ref sphere.Center, ref clampedCenter, out distanceSquared);
            float radiusSquared = sphere.Radius * sphere.Radius;
            if (distanceSquared > radiusSquared)
                return ContainmentType.Disjoint;

            // Check if the sphere is wholly contained in the box (yay optimization!)
            if (Min.X + sphere.Radius <= sphere.Center.X && sphere.Center.X <= Max.X - sphere.Radius && 
                Max.X - Min.X > sphere.Radius && 
                Min.Y + sphere.Radius <= sphere.Center.Y && sphere.Center.Y <= Max.Y - sphere.Radius && 
                Max.Y - Min.Y > sphere.Radius && 
                Min.Z + sphere.Radius <= sphere.Center.Z && sphere.Center.Z <= Max.Z - sphere.Radius && 
                Max.Z - Min.Z > sphere.Radius)
                return ContainmentType.Contains;

            // the sphere has points inside an outside the box.
            return ContainmentType.Intersects;
        }

        /// <summary>
        /// Center is the midpoint of the corners and the radius the Length of the vector from
        /// center to Max; box (0,0,0)-(2,2,2) gives center (1,1,1) and radius about 1.732.
        /// </summary>
        public BoundingSphere ToBoundingSphere()
        {
            Vector avg= (Max + Min) * 0.5f;
            Vector min = (Max - Min) * 0.5f;
            float radius = min.Length;
            return new BoundingSphere(avg,  radius);
        }
		
		public override string ToString()
		{
			return this.GetType().Name + "(Min=" + Min + ", Max=" + Max + ")";
        }
	}
}
