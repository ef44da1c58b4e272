/*
 * Holds collision results: CollisionInfo records the other body, contact point, sliding-plane
 * normal and T0 of a body collision, and RayCollisionInfo the position, normal and distance of one
 * ray hit.
 */
using Vector = Delta.Utilities.Datatypes.Vector;
using SoulcraftPhysics.Physics;

namespace SoulcraftPhysics.Collision
{
    /// <summary>
    /// Holds information about a collision
    /// </summary>
    public class CollisionInfo<T>
    {
        public Body<T> OtherBody { get; set; }
        public Vector Position { get; set; }
        public Vector SlidingPlaneNormal { get; set; }
        /// <summary>
        /// Reported distance travelled before collision
        /// </summary>
        public float T0 { get; set; }

        public CollisionInfo()
        {
            OtherBody = null;
            Position = Vector.Zero;
            SlidingPlaneNormal = Vector.Zero;
            T0 = 0;
        }
    }

    public class RayCollisionInfo
    {
		public Delta.Utilities.Datatypes.Vector Position;
        public Delta.Utilities.Datatypes.Vector Normal;
        /// <summary>
        /// Ray parameter from IntersectAll, which can be negative.
        /// </summary>
        public float Distance;
    }
}
