/*
 * Turns a screen point into a picking ray and intersects it with a physics plane, giving the world
 * point that lies under that screen point.
 */
using SoulcraftPhysics.Geometry.Primitives;
using Plane = SoulcraftPhysics.Geometry.Primitives.Plane;
using SoulcraftPhysics.Collision;

using Delta.Engine;
using Delta.Utilities.Datatypes.Collisions;
using Delta.Utilities.Datatypes;


namespace SoulcraftArena.Engine
{
    
    public class PhysicsHelper
    {
        #region Methods

        public static Ray GetJigRayFromScreenPoint(Point point)
        {
            Ray ray = Screen.GetRayFromScreenPoint(point);
            // The direction is normalized before the ray is handed to the physics intersection
            // code.
            ray.Direction.Normalize();
            return ray;
        }

        /// <summary>
        /// Gets the intersection from a screen point with a plane.
        /// </summary>
        /// <param name="point">The screen point.</param>
        /// <param name="plane">The plane.</param>
        /// <returns>The intersection.</returns>
        public static Vector GetPlaneIntersectionFromScreenPoint(Point point, Plane plane)
        {     
            Ray ray = GetJigRayFromScreenPoint(point);
            Vector planeIntersection;
            Vector planeIntersectionNormal;
            // Only the intersection point is returned; the surface normal that Intersect also
            // produces is discarded.
            CollisionCheck.Intersect(ray, plane, out planeIntersection, out planeIntersectionNormal);
            return planeIntersection;
        }
        #endregion
    }
}
