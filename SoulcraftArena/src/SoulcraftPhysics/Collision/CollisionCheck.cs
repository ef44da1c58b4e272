/*
 * Static collision queries for the physics code: swept sphere tests against spheres, triangles and
 * triangle meshes, a static sphere–plane overlap, and ray tests against triangles, meshes, planes
 * and spheres. The primitive-typed Intersect dispatches on both types and accepts only a Sphere
 * first. The sphere–triangle and sphere–sphere tests sweep from LastPosition along Movement and
 * report t0 as the fraction of that movement before contact, so the mesh test can keep the
 * smallest t over its octree candidates.
 */
using System;
using SoulcraftPhysics.Geometry.Primitives;
using Vector = Delta.Utilities.Datatypes.Vector;
using Plane = SoulcraftPhysics.Geometry.Primitives.Plane;
using Octree = SoulcraftPhysics.Geometry.Octree;
using Ray = Delta.Utilities.Datatypes.Collisions.Ray;
using Delta.Rendering.Basics.Fonts;
using Delta.Utilities.Datatypes;
using Delta.Engine;
using Delta.Utilities.Datatypes.Collisions;
using Delta.Utilities.Helpers;
using System.Collections.Generic;

namespace SoulcraftPhysics.Collision
{
    public class CollisionCheck
    {
        #region Constants

        public const float NearestDistance = 0.001f;
        public const float NoMovementEpsilon = 1.0000001e-05f;

        #endregion

        #region Public methods

        /// <summary>
        /// Checks the intersect between a primitive and another primitive
        /// </summary>
        /// <param name="primitive">The primitive whose position will be adjusted</param>
        /// <param name="primitiveOther">The primitive to check collision against</param>
        /// <param name="position">Collision point</param>
        /// <param name="slidingPlaneNormal">The normal for the plane between the two primitives for a specific collision</param>
        /// <param name="t0">The distance travelled</param>
        /// <returns>True if objects intersect</returns>
        public static bool Intersect(Primitive primitive, Primitive primitiveOther,
                   out Vector position, out Vector slidingPlaneNormal, out float t0, out bool isInside)
        {
            // Assigned first because an out parameter must be set on every path and only the
            // sphere–sphere overload sets it; triangle and mesh results leave it false.
            isInside = false;

            
            switch (primitive.Type)
            {
                case PrimitiveType.Sphere:
                    switch (primitiveOther.Type)
                    {
                        case PrimitiveType.Sphere:
                            return Intersect(primitive as Sphere, primitiveOther as Sphere, out position, out slidingPlaneNormal, out t0, out isInside);
                        case PrimitiveType.Triangle:
                            return Intersect(primitive as Sphere, primitiveOther as Triangle,
                                   out position, out slidingPlaneNormal, out t0);
                        case PrimitiveType.TriangleMesh:
                            return Intersect(primitive as Sphere, primitiveOther as TriangleMesh,
                                   out position, out slidingPlaneNormal, out t0);
                        default:
                            break;
                    }
                    break;
                default:
                    break;
            }

            // Reached for any pair the switch does not handle, such as a Triangle first; swapping
            // the arguments only helps when the second one is the Sphere.
            throw new NotImplementedException("Collision not implemented between: " + primitive.Type + " and " + primitiveOther.Type + " (order is important)");
        }

        /// <summary>
        /// Möller–Trumbore test: h = Direction × Edge1 and a = Edge0 · h form the determinant, u
        /// and v are barycentric weights along Edge0 and Edge1, and t is the ray parameter.
        /// Example: origin (0.25, 0.25, 1), direction (0, 0, -1), triangle at the origin with edges
        /// (1, 0, 0) and (0, 1, 0) give a = 1, u = v = 0.25 and t = 1.
        /// </summary>
        public static bool Intersect(Ray ray, Triangle triangle, out float t0)
        {
            t0 = 0;
            Vector h = Vector.Cross(ray.Direction, triangle.Edge1);
            float a = Vector.Dot(triangle.Edge0, h);
            if (a > -0.0001f && a < 0.0001f) return false; // This ray is parallel to this triangle.

            float f = 1.0f / a;
            Vector s = ray.Position - triangle.Position;
            float u = Vector.Dot(s, h) * f;
            if (u < 0.0 || u > 1.0)
                return false;

            Vector q = Vector.Cross(s, triangle.Edge0);
            float v = Vector.Dot(ray.Direction, q) * f;
            if (v < 0.0 || u + v > 1.0)
                return false;

            // At this stage we can compute t to find out where the intersection point is on the line.
            float tt = Vector.Dot(triangle.Edge1, q) * f;
            // t is measured in multiples of ray.Direction and is negative for a triangle behind
            // the origin; the mesh overloads filter t >= 0 themselves.
            t0 = tt;
            return true;
        }

        /// <summary>
        /// Barycentric test built only from dot products with the edges, so the point is in effect
        /// projected onto the triangle's plane: (0.25, 0.25, 5) against the triangle above gives
        /// denom = 1, a = b = 0.25 and a + b - denom = -0.5, which counts as inside.
        /// </summary>
        private static bool PointInsideTriangle(Vector pointToCheck, Triangle triangle)
        {
            float d00 = Vector.Dot(triangle.Edge0, triangle.Edge0);
            float d01 = Vector.Dot(triangle.Edge0, triangle.Edge1);
            float d11 = Vector.Dot(triangle.Edge1, triangle.Edge1);
            float denom = d00 * d11 - d01 * d01;
            Vector v2 = pointToCheck - triangle.Position;
            float d20 = Vector.Dot(v2, triangle.Edge0);
            float d21 = Vector.Dot(v2, triangle.Edge1);
            float a = (d11 * d20 - d01 * d21);
            float b = (d00 * d21 - d01 * d20);
            // a and b are the weights scaled by denom, which is positive for a non-degenerate
            // triangle; the strict test makes points on the edge opposite Position count as
            // outside.
            return (a + b - denom) < 0f && a >= 0f && b >= 0f;
        }

        /// <summary>
        /// Solves a·r² + b·r + c = 0 and accepts only the smaller root, strictly between 0 and
        /// maxR, returning false otherwise even when the larger root fits. Example: a = 1, b = -3,
        /// c = 2, maxR = 1.5 gives roots 1 and 2 and returns 1. A zero a makes the divisions yield
        /// infinities or NaN, which fail the range test.
        /// </summary>
        private static bool GetLowestRoot(float a, float b, float c, float maxR, out float root)
        {
            root = 0;
            float determinant = b * b - 4.0f * a * c;
            // If determinant is negative it means no solutions.
            if (determinant < 0.0f) return false;
            // calculate the two roots: (if determinant == 0 then
            // x1==x2 but let’s disregard that slight optimization)
            float sqrtD = MathHelper.Sqrt(determinant);
            float r1 = (-b - sqrtD) / (2 * a);
            float r2 = (-b + sqrtD) / (2 * a);
            // Sort so x1 <= x2
            if (r1 > r2)
            {
                float temp = r2;
                r2 = r1;
                r1 = temp;
            }
            // Get lowest root:
            if (r1 > 0 && r1 < maxR)
            {
                root = r1;
                return true;
            }
            // No (valid) solutions
            return false;
        }

        /// <summary>
        /// Draws white text at the screen's left edge, lineNumber font line heights below its top.
        /// </summary>
        public static void Write(string text, int lineNumber)
        {
            Font.Default.Write(new Rectangle(0, Screen.Area.Top + Font.Default.LineHeight * lineNumber, 1f, 1f), text, Color.White);
        }
        /// <summary>
        /// Swept sphere against one triangle: first the face, then each edge as a sweep against its
        /// infinite line clipped to the segment. On a hit, t0 is the movement fraction at contact,
        /// position the contact point, and slidingPlaneNormal the face normal or, for an edge, the
        /// unit vector from the contact point to the sphere's start.
        /// </summary>
        public static bool Intersect(Sphere sphere, Triangle triangle, out Vector position, out Vector slidingPlaneNormal, out float t0)
        {
            position = Vector.Zero;
            slidingPlaneNormal = triangle.Normal;
            t0 = 0;
            Vector movement = sphere.Movement;

            //Find plane of triangle
            Plane p = new Plane(triangle.Normal, triangle.Position);

            float d = p.DistanceTo(sphere.LastPosition);
            float dInFrontPlane = Math.Abs(d);
            float t0dot = Vector.Dot(triangle.Normal, movement);
            if (t0dot == 0) // sphere isn't trying to cross the plane
            {
                if (dInFrontPlane > sphere.Radius)
                    return false;
                else
                    t0 = 0;
            }
            else
            {
                // d is the signed distance of the start centre from the plane, so the centre is
                // one radius in front of it at t0 = (r - d) / (n · movement); radius 1, d = 3 and
                // n · movement = -4 give t0 = 0.5.
                t0 = (sphere.Radius - d) / t0dot;
            }
            bool t0_v = true;
            if (t0 < 0.0f || t0 > 1.0f)
            {
                t0_v = false;
            }
            if (t0_v)
            {
                Vector v = triangle.Normal;
                // Centre at t0 moved one radius back along the normal, which is the point on the
                // plane the sphere touches first.
                position = (sphere.LastPosition - v * sphere.Radius) + t0 * movement;
                if (PointInsideTriangle(position, triangle))
                {
                    // When the start centre already lies within one radius of the plane, a face
                    // hit returns false at once and the edges are not tested.
                    if(d<sphere.Radius&&d>-sphere.Radius)
                    return false;
                    slidingPlaneNormal = v;
                    return true;
                }
            }

            Vector tri0 = triangle.LastPosition;
            Vector tri1 = triangle.LastPosition + triangle.Edge0;
            Vector tri2 = triangle.LastPosition + triangle.Edge1;

            bool foundCollision = false;
            // Starting at 1 lets GetLowestRoot accept only edge roots below 1; later edges then
            // must beat the earlier best.
            t0 = 1;
            Vector edge = triangle.Edge0;
            Vector toOrigin = Vector.Zero;
            float a, b, c;
            //Check edge 0
            toOrigin = tri0 - sphere.LastPosition;
            a = edge.LengthSquared;
            float movementDotEdge = Vector.Dot(edge, movement);
            float toOriginDotEdge = Vector.Dot(edge, toOrigin);
            // DD, b and c form the quadratic in s whose roots are the movement fractions at which
            // the centre is exactly one radius from the line through the edge, each scaled by the
            // edge's squared length a. DD is never positive and is zero when movement is parallel
            // to the edge, in which case GetLowestRoot returns false.
            float DD = a * (-movement.LengthSquared) + movementDotEdge * movementDotEdge;
            b = a * (2 * Vector.Dot(movement, toOrigin)) - 2*movementDotEdge * toOriginDotEdge;
            c = a * (sphere.Radius * sphere.Radius - toOrigin.LengthSquared) + toOriginDotEdge * toOriginDotEdge;

            float s;
            if (GetLowestRoot(DD, b, c, t0, out s))
            {
                // f is the fraction along the edge of the point nearest the centre at time s; only
                // 0..1 lies on the segment.
                float f = (movementDotEdge * s - toOriginDotEdge) / a;
                if (f >= 0 && f <= 1)
                {
                    t0 = s;
                    foundCollision = true;
                    position = tri0 + f * edge;
                }
            }

            //Check edge 1
            toOrigin = triangle.LastPosition - sphere.LastPosition;
            edge = triangle.Edge1;
            a = edge.LengthSquared;
            movementDotEdge = Vector.Dot(edge, movement);
            toOriginDotEdge = Vector.Dot(edge, toOrigin);
            DD = a * (-movement.LengthSquared) + movementDotEdge * movementDotEdge;
            b = a * (2 * Vector.Dot(movement, toOrigin)) - 2 * movementDotEdge * toOriginDotEdge;
            c = a * (sphere.Radius * sphere.Radius - toOrigin.LengthSquared) + toOriginDotEdge * toOriginDotEdge;

            // Passing t0 as maxR means this edge only replaces an earlier hit when it is reached
            // sooner.
            if (GetLowestRoot(DD, b, c, t0, out s))
            {
                float f = (movementDotEdge * s - toOriginDotEdge) / a;
                if (f >= 0 && f <= 1)
                {
                    t0 = s;
                    foundCollision = true;
                    position = tri0 + f * edge;
                }
            }
            //Check edge 2
            toOrigin = tri1 - sphere.LastPosition;
            Vector edge1 = tri2 - tri1;
            edge = edge1;
            a = edge.LengthSquared;
            movementDotEdge = Vector.Dot(edge, movement);
            toOriginDotEdge = Vector.Dot(edge, toOrigin);
            DD = a * (-movement.LengthSquared) + movementDotEdge * movementDotEdge;
            b = a * (2 * Vector.Dot(movement, toOrigin)) - 2 * movementDotEdge * toOriginDotEdge;
            c = a * (sphere.Radius * sphere.Radius - toOrigin.LengthSquared) + toOriginDotEdge * toOriginDotEdge;

            if (GetLowestRoot(DD, b, c, t0, out s))
            {
                float f = (movementDotEdge * s - toOriginDotEdge) / a;
                if (f >= 0 && f <= 1)
                {
                    t0 = s;
                    foundCollision = true;
                    position = tri1 + f * edge;
                }
            }

            //position should now have the collision point on the triangle
            if (foundCollision)
            {
                // For an edge hit the normal points from the contact point toward the sphere's
                // start position, not its centre at contact.
                slidingPlaneNormal = sphere.LastPosition - position;
                slidingPlaneNormal.Normalize();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Casts against the octree candidates and keeps the nearest t &gt;= 0 strictly below the
        /// incoming bestFrac, writing it back, so sharing one bestFrac across meshes keeps the
        /// overall nearest hit. Example: after one mesh sets bestFrac to 5, a mesh whose nearest
        /// hit is at 7 returns false and leaves position and normal zero.
        /// </summary>
        public static bool Intersect(Ray ray, TriangleMesh mesh, ref float bestFrac, out Vector position, out Vector normal)
        {
            if (!ray.Direction.IsNormalized)
                ray.Direction.Normalize();
            position = Vector.Zero;
            normal = Vector.Zero;
            Octree octree = mesh.Octree;
            int[] intersectedIndices = octree.GetTrianglesIntersectRay(ray);
            int collidedTrianglesCount = 0;
            for (int i = 0; i < intersectedIndices.Length; i++)
            {
                float t;
                Triangle triangle = octree.GetTriangle(intersectedIndices[i]);
                if (Intersect(ray, triangle, out t) && t >= 0 && (t < bestFrac))
                {
                    collidedTrianglesCount++;
                    bestFrac = t;
                    position = ray.Position + ray.Direction * bestFrac;
                    normal = triangle.Normal;
                }
            }

            // Returns true only when a triangle in this mesh beat the passed bestFrac.
            if (collidedTrianglesCount > 0)
            {
                return true;
            }
            return false;
        }
        public static bool Intersect(Ray ray, TriangleMesh mesh, out Vector position, out Vector normal)
        {
            if (!ray.Direction.IsNormalized)
                ray.Direction.Normalize();
            position = Vector.Zero;
            normal = Vector.Zero;
            Octree octree = mesh.Octree;
            // Only a direction exactly equal to -UnitZ after normalizing takes the horizontal
            // query; a nearly vertical ray uses the general one.
            int[] intersectedIndices = ray.Direction == -Vector.UnitZ
                ? octree.GetTrianglesIntersectRayHorizontal(ray)
                : octree.GetTrianglesIntersectRay(ray);
            float t2 = float.MaxValue;
            for (int i = 0; i < intersectedIndices.Length; i++)
            {
                float t;
                Triangle triangle = octree.GetTriangle(intersectedIndices[i]);
                if (Intersect(ray, triangle, out t) && t >= 0 && (t < t2))
                {
                    t2 = t;
                    position = ray.Position + ray.Direction * t2;
                    normal = triangle.Normal;
                }
            }

            if (t2 < float.MaxValue)
            {

                return true;
            }
            return false;
        }

        /// <summary>
        /// Tests every triangle without the octree and records each accepted hit in array order,
        /// unsorted; with no t &gt;= 0 filter, a triangle behind the origin gives a negative
        /// Distance.
        /// </summary>
        public static void IntersectAll(Ray ray, Triangle[] triangles, out List<RayCollisionInfo> collisions)
        {            
            collisions = new List<RayCollisionInfo>();
            if (!ray.Direction.IsNormalized)
                ray.Direction.Normalize();
            foreach (Triangle t in triangles)
            {
                float dist = 0;
                if (Intersect(ray, t, out dist))
                {
                    collisions.Add(new RayCollisionInfo() { Position = ray.Position + ray.Direction * dist, Normal = t.Normal, Distance = dist });
                }
            }
        }

        public static bool Intersect(Sphere sphere, TriangleMesh mesh, out Vector position, out Vector slidingPlaneNormal, out float t0)
        {
            bool madeIntersection = false;
            t0 = 2;
            position = Vector.Zero;
            slidingPlaneNormal = Vector.Zero;
            Octree octree = mesh.Octree;
            // Candidates come from the horizontal octree query on the sphere's moving bounding
            // box; the earliest hit among them wins.
            int[] intersectedIndices = octree.GetTrianglesIntersectBoxHorizontal(sphere.GetMovingBoundingBox());
            for (int i = 0; i < intersectedIndices.Length; i++)
            {
                Vector pos;
                Vector normal;
                float t;
                Triangle triangle = octree.GetTriangle(intersectedIndices[i]);
                triangle.Movement = mesh.Movement;
                if (Intersect(sphere, triangle, out pos, out normal, out t))
                {
					// t0 starts at 2, above any t the triangle test reports on a hit, so the first
					// hit is always taken.
					if( t < t0 )
					{						
						position = pos;
						slidingPlaneNormal = normal;
						t0 = t;
						madeIntersection = true;
					}
                }
            }
            return madeIntersection;
        }

        public static bool Intersect(Ray ray, Plane plane, out Vector position, out Vector normal)
        {
            if (!ray.Direction.IsNormalized)
                ray.Direction.Normalize();
            position = Vector.Zero;
            normal = plane.Normal;
            float denom = Vector.Dot(ray.Direction, plane.Normal);
            if (Math.Abs(denom) < 0.0001f)
                return false; // ray and plane are parallel
            // The plane is n · x + D = 0; n = (0, 0, 1), D = 0 and a ray from (0, 0, 5) down -Z
            // give denom = -1, t = 5 and a hit at the origin.
            float t = -(Vector.Dot(plane.Normal, ray.Position) + plane.D) / denom;
            if (t >= 0)
            {
                position = ray.Position + ray.Direction * t;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Static overlap on the current Position rather than a sweep; any centre behind the plane
        /// also passes, t0 holds the signed distance instead of a movement fraction, and position
        /// is the centre's foot on the plane.
        /// </summary>
        public static bool Intersect(Sphere sphere, Plane plane, out Vector position, out Vector slidingPlaneNormal, out float t0)
        {
            position = Vector.Zero;
            slidingPlaneNormal = Vector.Zero;
            t0 = 0;
            float distanceToPlane = Vector.Dot(plane.Normal, sphere.Position) + plane.D;
            if (distanceToPlane <= sphere.Radius)
            {
                position = sphere.Position - plane.Normal * distanceToPlane;
                slidingPlaneNormal = plane.Normal;
                t0 = distanceToPlane;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Treats the ray as a segment from Position to Position + Direction, since roots outside
        /// 0..1 are rejected and Direction is not normalized here. Example: origin (0, 0, 5),
        /// direction (0, 0, -10) and a unit sphere at the origin give a = 100, b = -50, root 10, p0
        /// = 0.4 and a hit at (0, 0, 1) with normal +Z.
        /// </summary>
        public static bool Intersect(Ray ray, Sphere sphere, out Vector position, out Vector normal)
        {
            position = Vector.Zero;
            normal = Vector.UnitZ;
            Vector direction = ray.Direction;
            Vector diff = ray.Position - sphere.Position;
            float rSquare = sphere.Radius * sphere.Radius;

            float a = direction.LengthSquared;
            float t = float.MaxValue;
            // This compares the squared distance from the ray origin to the centre with the squared radius.
            if (diff.LengthSquared < rSquare)
            {
                t = 0f;
                return false; // ray is inside the sphere
            }

            float b = Vector.Dot(diff, direction);
            float c = diff.LengthSquared;
            float dd = b * b - a * (c - rSquare);
            if (dd < 0)
                return false; // no intersection

            float root = (float)Math.Sqrt(dd);
            float p0 = (-b - root) / a;
            float p1 = (-b + root) / a;
            if (p0 > 1 || p1 < 0)
                return false; // intersection out of scope (infinite b)

            t = MathHelper.Max(p0, 0);
            position = ray.Position + ray.Direction * t;
            normal = position - sphere.Position;
            normal.Normalize();
            return true;
        }

        /// <summary>
        /// Swept test of the first sphere against the second held still at its LastPosition;
        /// spheres overlapping at the start set isInside and return false. Example: centres (0, 0,
        /// 0) and (5, 0, 0), radii 1, movement (4, 0, 0) give a = 16, b = -40, c = 21, t0 = 0.75,
        /// normal -X and position (4, 0, 0).
        /// </summary>
        public static bool Intersect(Sphere sphere, Sphere otherSphere, out Vector position, out Vector slidingPlaneNormal, out float t0, out bool isInside)
        {
            position = Vector.Zero;
            slidingPlaneNormal = Vector.Zero;
            t0 = 2;
            isInside = false;
            if ((sphere.LastPosition - otherSphere.LastPosition).Length < (sphere.Radius + otherSphere.Radius))
            {
                isInside=true;
                return false;
            }
            Vector movement = sphere.Movement;
            float a = movement.LengthSquared;

            float b = 2 * Vector.Dot(movement, sphere.LastPosition - otherSphere.LastPosition);
            // c expands to |P - Q|² - (r1 + r2)², so the roots are the times at which the centres
            // are exactly r1 + r2 apart.
            float c = (sphere.LastPosition.LengthSquared + otherSphere.LastPosition.LengthSquared)
                        - 2 * Vector.Dot(sphere.LastPosition, otherSphere.LastPosition)
                        - 2 * sphere.Radius * otherSphere.Radius
                        - sphere.Radius * sphere.Radius
                        - otherSphere.Radius * otherSphere.Radius;
            float newT0;
                if (GetLowestRoot(a, b, c, t0, out newT0))
                {
                    t0 = newT0;
                }
                // With no root below 2, t0 stays 2 and this check fails, so a miss returns false.
                if (t0 >= 0 && t0 <= 1)
                {
                    Vector v = sphere.LastPosition + t0 * movement;
                    slidingPlaneNormal = v - otherSphere.LastPosition;
                    slidingPlaneNormal.Normalize();
                    position = v - sphere.Radius * slidingPlaneNormal;
                    return true;
                }
                return false;
        }

        #endregion
    }
}
