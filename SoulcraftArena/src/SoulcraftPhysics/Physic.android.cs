/*
 * Resolves body movement each frame with a collide-and-slide loop, and separately indexes a
 * triangle mesh in an octree or a horizontal quadtree for ray and box queries. A per-T singleton
 * PhysicSystem holds the bodies added by AddBody or Body.Enable. Tick picks the active bodies
 * whose primitive moved and has each one test itself against every other active body through
 * ProcessCollision, which keeps the nearest hit in Body.Collision. Tick then pulls the body back
 * to that hit and projects its leftover movement onto the contact plane, repeating for at most
 * MaxPhysicsIterations passes. Body forwards its position state to a Primitive, whose Movement is
 * always Position minus LastPosition, so setting either one changes the motion. The Octree needs
 * AddTriangles and then one of its build methods before any query or Draw.
 */
using System;
using System.Collections.Generic;

using Delta.Utilities.Datatypes;
using Delta.Utilities.Helpers;

using Delta.Rendering.Basics.Drawing;

namespace SoulcraftPhysics
{
    using SoulcraftPhysics.Physics;
    using SoulcraftPhysics.Collision;
    using SoulcraftPhysics.Geometry;
    using SoulcraftPhysics.Geometry.Primitives;

    #region Custom Physics System
    /// <summary>
    /// Holds the registered bodies and runs the per-frame resolution. Bodies are stored by
    /// reference, and the two reprocess lists are reused across ticks instead of being reallocated.
    /// </summary>
    public class PhysicSystem<T>
    {
        /// <summary>
        /// Caps the passes per Tick. After the third pass, any body still moving by at least 0.01
        /// is put back at LastPosition, so a body wedged between surfaces stops instead of looping.
        /// </summary>
        public const int MaxPhysicsIterations = 3;

        #region Singleton Code
        private List<Body<T>> bodies;
        /// <summary>
        /// Created on first read of Instance. Because this is a static field of a generic class,
        /// each type argument T has its own instance and body list, so a Body&lt;int&gt; is never
        /// seen by PhysicSystem&lt;string&gt;.
        /// </summary>
        private static PhysicSystem<T> system;
        /// <summary>
        /// Wraps DetectCallback as an Action whose two arguments are the boxed start and end
        /// indices of a body range.
        /// </summary>
        private Action<object, object> detectCallback;
        public static PhysicSystem<T> Instance
        {
            get
            {
                if (system == null)
                {
                    system = new PhysicSystem<T>();
                }
                return system;
            }
        }
        #endregion

        public bool Multithreaded { get; set; }
        public bool IsPaused { get; set; }

        #region Constructor
        /// <summary>
        /// Public, so separate systems can be built, but Body.Enable and Body.Disable only ever use
        /// Instance.
        /// </summary>
        public PhysicSystem()
        {
            bodies = new List<Body<T>>();

            Multithreaded = false;
            IsPaused = false;
            detectCallback = new Action<object, object>(DetectCallback);
        }
        #endregion

        #region Body Management
        /// <summary>
        /// A body already in the list is ignored, so calling Enable twice registers it once. The
        /// Contains scan is linear in the body count.
        /// </summary>
        public void AddBody(Body<T> body)
        {
            if (!bodies.Contains(body))
            {
                bodies.Add(body);
            }
        }

        /// <summary>
        /// Returns false when the body was not registered.
        /// </summary>
        public bool RemoveBody(Body<T> body)
        {
            return bodies.Remove(body);
        }
        #endregion

        /// <summary>
        /// Swapped buffers for Tick. The current list holds the bodies resolved in this pass, and
        /// the next list collects those that still have movement for the following pass.
        /// </summary>
        private List<Body<T>> currentReprocessList = new List<Body<T>>();
        private List<Body<T>> nextReprocessList = new List<Body<T>>();

        /// <summary>
        /// Each body's Position is taken as the requested target and LastPosition as the accepted
        /// start. When this returns, every processed body either has the two equal, has slid along
        /// a surface, or has been reset to LastPosition.
        /// </summary>
        public void Tick(float deltaTime)
        {
            if (IsPaused)
            {
                return;
            }

            currentReprocessList.Clear();
            nextReprocessList.Clear();

            // Only bodies whose Movement is at least 0.01 start. An inactive body is never moved
            // here, and the IsActive check below keeps it from serving as an obstacle too.
            for (int b = 0; b < bodies.Count; b++)
            {
                if (bodies[b].IsActive && bodies[b].PositionChanged)
                {
                    currentReprocessList.Add(bodies[b]);
                }
            }

            int iteration = 0;
            while (currentReprocessList.Count > 0)
            {
                iteration++;

                // Each moving body tests itself against every other active body, moving or not, so
                // two moving bodies are checked twice per pass, once from each side.
                // ProcessCollision leaves only the hit with the smallest T0 in bodyA.Collision.
                for (int i = 0; i < currentReprocessList.Count; i++)
                {
                    Body<T> bodyA = currentReprocessList[i];

                    for (int q = 0; q < bodies.Count; q++)
                    {
                        Body<T> bodyB = bodies[q];

                        if (bodyA != bodyB && bodyB.IsActive)
                        {
                            bodyA.ProcessCollision(bodyB);
                        }
                    }

                    // Collision response: move LastPosition up to just short of the hit, then keep
                    // only the part of the requested Position that lies along the contact plane.
                    if (bodyA.Collision != null)
                    {
                        CollisionInfo<T> info = bodyA.Collision;

                        // Set the position to where the collision occurred
                        Vector distanceToMove = bodyA.Movement * info.T0;
                        float distanceToMoveLength = distanceToMove.Length;

                        // Slightly shorten it so that we don't get a new collision
                        distanceToMoveLength -= 0.001f;
                        // Worked case: Movement (4,0,0) with T0 0.5 gives (2,0,0) of length 2,
                        // shortened to 1.999, so LastPosition moves from (0,0,0) to (1.999,0,0). A
                        // length below 0.001 turns negative here and steps LastPosition slightly
                        // backwards along the movement.
                        distanceToMove.Normalize();

                        // Save the normalized version of distanceToMove
                        Vector distanceToMoveNormalized = distanceToMove;

                        // Then set it to the new shortened version
                        distanceToMove *= distanceToMoveLength;
                        
                        // Set the position to where it collided
                        bodyA.LastPosition += distanceToMove;

                        // Slide it out a bit from the surface so that we
                        // can compute where the object should stop.
                        info.Position -= distanceToMoveNormalized * 0.001f;

                        Vector distanceToMove2 = Vector.Zero;

                        // Create the intersection plane
                        Plane plane = new Plane(bodyA.LastPosition + distanceToMove2 - info.Position,
                            info.Position);

                        // Get the distance to the plane
                        float distance = plane.DistanceTo(bodyA.Position);

                        // Get the main normal
                        Vector normal = distance * plane.Normal;

                        // The plane passes through the contact point, with its normal pointing
                        // from the contact toward the corrected LastPosition. Subtracting the
                        // signed distance projects Position onto that plane, and the result is
                        // stored relative to the contact. In the example the contact (2.5,0,0)
                        // becomes (2.499,0,0), giving normal (-1,0,0) and D 2.499. Position
                        // (4,0,0) is at distance -1.501, its projection is (2.499,0,0), and
                        // position ends up zero.
                        Vector position = bodyA.Position - normal - info.Position;
                        // The leftover, which now runs along the surface, is reapplied from the
                        // corrected LastPosition. In the example Position becomes (1.999,0,0) and
                        // Movement drops to zero, so the body is not queued again. Any motion
                        // parallel to the surface would survive and be tested in the next pass.
                        bodyA.Position = bodyA.LastPosition + position;

                        // Set the collision to null 
                        bodyA.Collision = null;
                    }
                    else
                    {
                        // No hit, so the full move is accepted. Movement becomes zero and the
                        // check below drops the body.
                        bodyA.LastPosition = bodyA.Position;
                    }

                    // Only movement left over from a collision keeps a body in play. The threshold
                    // of 0.00001 is far below the 0.01 used to pick starting bodies, and Contains
                    // keeps a body from being queued twice.
                    if (bodyA.Movement.Length > 0.00001f)
                    {
                        if (!nextReprocessList.Contains(bodyA))
                        {
                            nextReprocessList.Add(bodyA);
                        }
                    }
                    else
                    {
                        // Negligible leftover is discarded by snapping Position back to
                        // LastPosition.
                        bodyA.Position = bodyA.LastPosition;
                    }
                }

                // Once the pass limit is reached, queued bodies still moving by at least 0.01 lose
                // their remaining move, while those below that keep their tiny offset. Clearing
                // the next list empties both lists after the swap, which ends the while loop.
                if (iteration >= MaxPhysicsIterations)
                {
                    for (int i = 0; i < nextReprocessList.Count; i++)
                    {
                        Body<T> body = nextReprocessList[i];

                        if (body.PositionChanged)
                        {
                            body.Position = body.LastPosition;
                        }
                    }

                    nextReprocessList.Clear();
                }

                // The current list is emptied and swapped with the next one. The following pass
                // then walks the bodies queued in this pass and refills the emptied list.
                currentReprocessList.Clear();

                var temp = nextReprocessList;
                nextReprocessList = currentReprocessList;
                currentReprocessList = temp;
            }
        }

        /// <summary>
        /// Drops every registered body. The Body objects keep their state and can be registered
        /// again with Enable.
        /// </summary>
        public void Clear()
        {
            bodies.Clear();
        }

        /// <summary>
        /// Tests bodies with indices in [first, last) only against bodies at higher indices, so
        /// each pair is tested once. The one that moved calls ProcessCollision, with the
        /// lower-index body taking precedence, and a pair where neither moved is skipped.
        /// </summary>
        private void DetectCallback(object firstObj, object lastObj)
        {
            int first = Convert.ToInt32(firstObj);
            int last = Convert.ToInt32(lastObj);

            for (int i = first; i < last; i++)
            {
                if (bodies[i].IsActive)
                {
                    for (int j = i + 1; j < bodies.Count; j++)
                    {
                        Body<T> bodyB = bodies[j];

                        if (bodyB.IsActive)
                        {
                            if (bodies[i].PositionChanged)
                            {
                                bodies[i].ProcessCollision(bodyB);
                            }
                            else if (bodyB.PositionChanged)
                            {
                                bodyB.ProcessCollision(bodies[i]);
                            }
                        }
                    }
                }
            }
        }

    }
    #endregion

    #region Body helper class
    namespace Physics
    {
        /// <summary>
        /// Adds activity flags, a payload, collision events and the pending nearest hit around a
        /// Primitive. Every position property reads and writes through that primitive, so a body
        /// built without one must get one from AddPrimitive before any of them is used.
        /// </summary>
        public class Body<T>
        {
            #region Public Properties
            public Vector Position
            {
                get
                {
                    return primitive.Position;
                }
                set
                {
                    primitive.Position = value;
                }
            }

            public Vector LastPosition
            {
                get
                {
                    return primitive.LastPosition;
                }
                set
                {
                    primitive.LastPosition = value;
                }
            }

            public Vector Movement
            {
                get
                {
                    return primitive.Movement;
                }
                set
                {
                    primitive.Movement = value;
                }
            }

            public Vector Orientation
            {
                get
                {
                    return primitive.Orientation;
                }
                set
                {
                    primitive.Orientation = value;
                }
            }

            public bool IsStatic { get; set; }
            public bool IsActive { get; set; }

            public T Data { get; set; }
            #endregion

            public bool PositionChanged
            {
                get
                {
                    return primitive.PositionChanged;
                }
            }

            internal int Id;

            /// <summary>
            /// Handles collisions for this object
            /// </summary>
            public delegate bool CanCollideCallback(Body<T> otherBodys);

            /// <summary>
            /// A subscriber returning false makes ProcessCollision skip the pair entirely,
            /// including OnCollide and InsideCollide. With several subscribers only the last one's
            /// return value counts, as with any multicast delegate.
            /// </summary>
            public event CanCollideCallback CanCollide;

            public delegate bool CollideCallback(Body<T> otherBodys, Vector normal);

            /// <summary>
            /// Fires for every intersection found, even one later beaten by a nearer hit. Its
            /// return value is ignored.
            /// </summary>
            public event CollideCallback OnCollide;
            /// <summary>
            /// Fires when the check reports the primitives as inside each other, and always
            /// receives Vector.One as its normal. Its return value is ignored.
            /// </summary>
            public event CollideCallback InsideCollide;

            /// <summary>
            /// The nearest pending hit of the current pass. ProcessCollision sets it, and Tick
            /// consumes it and resets it to null.
            /// </summary>
            public CollisionInfo<T> Collision { get; set; }

            private Primitive primitive;

            #region Constructor
            public Body() : this(null) { }
            /// <summary>
            /// Passing a primitive goes through AddPrimitive, which activates the body. Without
            /// one, the body stays inactive.
            /// </summary>
            public Body(Primitive setPrimitive)
            {
                Collision = null;

                primitive = setPrimitive;

                IsStatic = false;
                IsActive = false;

                if (primitive != null)
                {
                    AddPrimitive(setPrimitive);
                }
            }
            #endregion

            #region Define Bodies
            /// <summary>
            /// Replaces the primitive and activates the body. It does not register the body with
            /// PhysicSystem; Enable does that.
            /// </summary>
            public void AddPrimitive(Primitive prim)
            {
                primitive = prim;
                IsStatic = false;
                IsActive = true;
            }

            public Primitive GetPrimitive()
            {
                return primitive;
            }
            #endregion

            internal void Update()
            {
            }

            internal void ProcessCollision(Body<T> otherBody)
            {
                if (CanCollide != null)
                {
                    if (CanCollide(otherBody) == false)
                    {
                        // Stop the collision
                        return;
                    }
                }

                Vector intersectionPoint, slidingPlaneNormal;
                float nearestDistance;
                bool inside;

                // An out parameter must be assigned whenever the call returns, so inside holds a
                // value below even when no hit is reported.
                if (CollisionCheck.Intersect(GetPrimitive(), otherBody.GetPrimitive(), out intersectionPoint, out slidingPlaneNormal,
                    out nearestDistance, out inside))
                {
                    if (OnCollide != null)
                    {
                        // Check for user-specified collision methods
                        OnCollide(otherBody, slidingPlaneNormal);
                    }

                    // Only get the minimum t0
                    if (Collision != null)
                    {
                        // Keeps the smaller T0: a strictly nearer hit replaces the stored one, and
                        // an equal one leaves the first found. For example, stored 0.6 and new 0.4
                        // replaces it, while stored 0.4 and new 0.6 keeps it.
                        if (Collision.T0 > nearestDistance)
                        {
                            Collision = null;
                        }
                    }

                    if (Collision == null)
                    {
                        Collision = new CollisionInfo<T>
                        {
                            OtherBody = otherBody,
                            Position = intersectionPoint,
                            SlidingPlaneNormal = slidingPlaneNormal,
                            T0 = nearestDistance
                        };
                    }
                }

                // The single & evaluates both operands. The handler runs whenever inside is true,
                // whether or not Intersect returned a hit.
                if (InsideCollide != null & inside)
                {
                    InsideCollide(otherBody, Vector.One);
                }
            }

            #region Enable / Disable Physics
            public void Enable()
            {
                // Registers with the PhysicSystem<T> singleton for this body's own type argument.
                PhysicSystem<T>.Instance.AddBody(this);
            }

            public void Disable()
            {
                // The Boolean from RemoveBody is dropped, so disabling a body that was never
                // enabled does nothing.
                PhysicSystem<T>.Instance.RemoveBody(this);
            }
            #endregion
        }
    }
    #endregion

    #region Geometry helper classes
    namespace Geometry
    {
        public sealed class Intersection
        {
            /// <summary>
            /// Checks if a ray hits a box.
            /// </summary>
            /// <param name="ray">Ray to check.</param>
            /// <param name="min">Min vector of box.</param>
            /// <param name="max">Max vector of box.</param>
            /// <returns>True if intersection was found.</returns>
            public static bool RayBoxIntersection(Delta.Utilities.Datatypes.Collisions.Ray ray, Vector min, Vector max)
            {
                // Slab test. Indexing vBounds with 0 or 1 picks the near or far face on each axis
                // by the sign of the direction, giving an entry and exit t per axis. A zero
                // direction component gives an infinite inverse under IEEE float rules, so that
                // slab covers all t when the origin lies strictly between its faces and no t when
                // it lies outside.
                Vector[] vBounds = { min, max };

                Vector invDir = new Vector(1.0f / ray.Direction.X, 1.0f / ray.Direction.Y, 1.0f / ray.Direction.Z);
                int[] signArray = new int[3];

                if (invDir.X < 0) signArray[0] = 1;
                if (invDir.Y < 0) signArray[1] = 1;
                if (invDir.Z < 0) signArray[2] = 1;

                float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;

                // The x interval starts the running range [tymin, tymax], which each later axis
                // narrows. Example: origin (0,0,0), direction (1,0.5,0) and box (1,1,-1) to
                // (3,3,1) give x [1,3] and y [2,6], and z covers all t, so the overlap is [2,3]
                // and the result is true. With direction (1,0.2,0), y gives [5,15], 5 is greater
                // than 3, and the test fails.
                float tymin = (vBounds[signArray[0]].X - ray.Position.X) * invDir.X;
                float tymax = (vBounds[1 - signArray[0]].X - ray.Position.X) * invDir.X;

                float tz0 = (vBounds[signArray[1]].Y - ray.Position.Y) * invDir.Y;
                float tz1 = (vBounds[1 - signArray[1]].Y - ray.Position.Y) * invDir.Y;

                // Axis intervals that don't overlap mean the ray misses the box. Otherwise the
                // running range shrinks to their overlap.
                if (tymin > tz1 || tz0 > tymax)
                {
                    return false;
                }

                if (tz0 > tymin) tymin = tz0;
                if (tz1 < tymax) tymax = tz1;

                float tz = (vBounds[signArray[2]].Z - ray.Position.Z) * invDir.Z;
                float tz2 = (vBounds[1 - signArray[2]].Z - ray.Position.Z) * invDir.Z;

                if (tymin > tz2 || tz > tymax)
                {
                    return false;
                }

                if (tz > tymin) tymin = tz;
                if (tz2 < tymax) tymax = tz2;

                return ((tymin < tmax) && (tymax > tmin));
            }
        }
    }
    #endregion

    #region Octree
    namespace Geometry
    {
        /// <summary>
        /// This is a class to handle raycasts to a 3d model.
        /// </summary>
        public class Octree
        {
            /// <summary>
            /// Three indices into the vertices array for one triangle.
            /// </summary>
            private struct TriangleVertexIndices
            {
                public int Index0;
                public int Index1;
                public int Index2;

                public TriangleVertexIndices(int i0, int i1, int i2)
                {
                    Index0 = i0;
                    Index1 = i1;
                    Index2 = i2;
                }
            }

            /// <summary>
            /// Mutable node used while building. ChildType is the octant or quadrant number the
            /// node was made for, so a parent's child of that number is found and reused instead of
            /// being created twice.
            /// </summary>
            private class BuildNode
            {
                public int ChildType;
                public Delta.Utilities.Datatypes.Collisions.BoundingBox Box;
                public List<int> NodeIndices = new List<int>();
                public List<int> TriangleIndices = new List<int>();
            }

            /// <summary>
            /// Flattened node after building. NodeIndices point into nodes, and TriangleIndices
            /// point into triangles and triangleBoxes.
            /// </summary>
            private struct Node
            {
                public int[] NodeIndices;
                public int[] TriangleIndices;
                public Delta.Utilities.Datatypes.Collisions.BoundingBox Box;
            }

            private Delta.Utilities.Datatypes.Collisions.BoundingBox rootNodeBox;
            private Vector[] vertices; //Vertex collection of triangle mesh.
            private TriangleVertexIndices[] triangles; //Triangle collection of triangle mesh. Each triangle have a vertex index.
            /// <summary>
            /// Axis-aligned bounds per triangle, computed by a build and used both to place
            /// triangles and to filter them in queries.
            /// </summary>
            private Delta.Utilities.Datatypes.Collisions.BoundingBox[] triangleBoxes;
            private Node[] nodes;
            /// <summary>
            /// Work queue shared by every query and sized to the node count. Each query overwrites
            /// it, so queries on one Octree must not run at the same time.
            /// </summary>
            private int[] nodeStack;

            public int NumTriangles
            {
                get
                {
                    return triangles.Length;
                }
            }

            public Delta.Utilities.Datatypes.Collisions.BoundingBox BoundingBox
            {
                get
                {
                    return rootNodeBox;
                }
            }

            public Octree()
            {
            }

            /// <summary>
            /// Keeps a reference to the vertices array rather than a copy, so later edits to it
            /// reach GetTriangle at once but reach the boxes only after a rebuild. Indices are read
            /// in threes, so a length not divisible by three throws on the last partial triangle.
            /// Calling it again replaces the triangle list.
            /// </summary>
            public void AddTriangles(Vector[] vertices, ushort[] indices)
            {
                this.vertices = vertices;

                List<TriangleVertexIndices> list = new List<TriangleVertexIndices>();

                for (int i = 0; i < indices.Length; i += 3)
                {
                    list.Add(new TriangleVertexIndices
                               (indices[i], indices[i + 1], indices[i + 2]));
                }

                this.triangles = list.ToArray();
            }

            public void BuildOctree()
            {
                // The box starts inverted, with min at +infinity and max at -infinity, so the
                // first merge takes the first triangle's bounds. With no triangles it stays
                // inverted and only the root node is built.
                rootNodeBox = new Delta.Utilities.Datatypes.Collisions.BoundingBox(new Vector(float.PositiveInfinity, float.PositiveInfinity, float.PositiveInfinity),
                                                 new Vector(float.NegativeInfinity, float.NegativeInfinity, float.NegativeInfinity));
                triangleBoxes = new Delta.Utilities.Datatypes.Collisions.BoundingBox[triangles.Length];

                for (int i = 0; i < triangles.Length; i++)
                {
                    triangleBoxes[i].Min = Vector.Min(vertices[triangles[i].Index0], Vector.Min(vertices[triangles[i].Index1], vertices[triangles[i].Index2]));
                    triangleBoxes[i].Max = Vector.Max(vertices[triangles[i].Index0], Vector.Max(vertices[triangles[i].Index1], vertices[triangles[i].Index2]));
                    rootNodeBox.Min = Vector.Min(rootNodeBox.Min, triangleBoxes[i].Min);
                    rootNodeBox.Max = Vector.Max(rootNodeBox.Max, triangleBoxes[i].Max);
                }

                List<BuildNode> buildNodes = new List<BuildNode>();

                buildNodes.Add(new BuildNode());
                buildNodes[0].Box = rootNodeBox;

                Delta.Utilities.Datatypes.Collisions.BoundingBox[] childBoxes = new Delta.Utilities.Datatypes.Collisions.BoundingBox[8];

                for (int i = 0; i < triangles.Length; i++)
                {
                    int parentIndex = 0;
                    Delta.Utilities.Datatypes.Collisions.BoundingBox parentBox = rootNodeBox;

                    // A triangle moves down while its box fits wholly inside the current box and
                    // that box's diagonal squared exceeds 1. Example: a box 0.6 wide on each axis
                    // gives 1.08 and is split, while its 0.3 children give 0.27 and are not.
                    while (parentBox.Contains(triangleBoxes[i]) == Delta.Utilities.Datatypes.Collisions.ContainmentType.Contains &&
                            (parentBox.Max - parentBox.Min).LengthSquared > 1.0f)
                    {
                        int child = -1;

                        for (int j = 0; j < childBoxes.Length; j++)
                        {
                            childBoxes[j] = CreateAABox(parentBox, j);

                            // The widening in CreateAABox lets neighbouring children overlap
                            // slightly, so more than one child can report Contains. The loop keeps
                            // the last such j.
                            if (childBoxes[j].Contains(triangleBoxes[i]) ==
                                Delta.Utilities.Datatypes.Collisions.ContainmentType.Contains)
                            {
                                child = j;
                            }
                        }

                        // The triangle crosses the split planes, so it stays in the current node.
                        if (child == -1)
                        {
                            break;
                        }
                        else
                        {
                            int index = -1;

                            // Looks for an existing child made for the same octant, so each parent
                            // has at most one node per octant.
                            for (int j = 0; j < buildNodes[parentIndex].NodeIndices.Count; j++)
                            {
                                if (buildNodes[buildNodes[parentIndex].NodeIndices[j]].ChildType == child)
                                {
                                    index = j;
                                    break;
                                }
                            }

                            // A new child is appended to buildNodes and linked from its parent.
                            // Indices into buildNodes never change, so these links stay valid.
                            if (index == -1)
                            {
                                BuildNode parentNode = buildNodes[parentIndex];
                                BuildNode node = new BuildNode();
                                node.ChildType = child;
                                node.Box = childBoxes[child];
                                buildNodes.Add(node);
                                parentIndex = buildNodes.Count - 1;
                                parentBox = childBoxes[child];
                                parentNode.NodeIndices.Add(parentIndex);
                            }
                            else
                            {
                                parentIndex = buildNodes[parentIndex].NodeIndices[index];
                                parentBox = childBoxes[child];
                            }
                        }
                    }

                    // The node the descent ended in keeps it, also one too small to split.
                    buildNodes[parentIndex].TriangleIndices.Add(i);
                }

                // Node 0 stays the root. Each node has a single parent and is queued at most once
                // per query, so one stack slot per node is enough.
                nodes = new Node[buildNodes.Count];
                nodeStack = new int[buildNodes.Count];

                for (int i = 0; i < nodes.Length; i++)
                {
                    nodes[i].NodeIndices = buildNodes[i].NodeIndices.ToArray();
                    nodes[i].TriangleIndices = buildNodes[i].TriangleIndices.ToArray();
                    nodes[i].Box = buildNodes[i].Box;
                }

            }

            #region Octree Generation

            #region Orginal Build Octree
            /// <summary>
            /// Places triangles like BuildOctree but splits into four X/Y quadrants and tests fit
            /// with ContainsHorizontal. It fills the same nodes, nodeStack and triangleBoxes, so
            /// whichever build ran last decides which tree the queries walk.
            /// </summary>
            public void BuildOctreeHorizontal()
            {
                this.rootNodeBox = new Delta.Utilities.Datatypes.Collisions.BoundingBox(new Vector(float.PositiveInfinity, float.PositiveInfinity, float.PositiveInfinity),
                                                 new Vector(float.NegativeInfinity, float.NegativeInfinity, float.NegativeInfinity));
                this.triangleBoxes = new Delta.Utilities.Datatypes.Collisions.BoundingBox[this.triangles.Length];

                for (int i = 0; i < this.triangles.Length; i++)
                {
                    this.triangleBoxes[i].Min = Vector.Min(this.vertices[this.triangles[i].Index0], Vector.Min(this.vertices[this.triangles[i].Index1], this.vertices[this.triangles[i].Index2]));
                    this.triangleBoxes[i].Max = Vector.Max(this.vertices[this.triangles[i].Index0], Vector.Max(this.vertices[this.triangles[i].Index1], this.vertices[this.triangles[i].Index2]));
                    this.rootNodeBox.Min = Vector.Min(this.rootNodeBox.Min, this.triangleBoxes[i].Min);
                    this.rootNodeBox.Max = Vector.Max(this.rootNodeBox.Max, this.triangleBoxes[i].Max);
                }

                List<BuildNode> buildNodes = new List<BuildNode>();

                buildNodes.Add(new BuildNode());
                buildNodes[0].Box = this.rootNodeBox;

                Delta.Utilities.Datatypes.Collisions.BoundingBox[] childBoxes = new Delta.Utilities.Datatypes.Collisions.BoundingBox[4];

                for (int i = 0; i < this.triangles.Length; i++)
                {
                    int parentIndex = 0;
                    Delta.Utilities.Datatypes.Collisions.BoundingBox parentBox = this.rootNodeBox;

                    // The size test uses the full 3D diagonal, while every quadrant keeps at least
                    // the parent's Z extent. Once the root is taller than one unit this test never
                    // ends the descent, and only containment does.
                    while (parentBox.ContainsHorizontal(this.triangleBoxes[i]) == Delta.Utilities.Datatypes.Collisions.ContainmentType.Contains &&
                            (parentBox.Max - parentBox.Min).LengthSquared > 1.0f)
                    {
                        int child = -1;

                        for (int j = 0; j < childBoxes.Length; j++)
                        {
                            childBoxes[j] = this.CreateAABoxHorizontal(parentBox, j);

                            if (childBoxes[j].ContainsHorizontal(this.triangleBoxes[i]) ==
                                Delta.Utilities.Datatypes.Collisions.ContainmentType.Contains)
                            {
                                // As in BuildOctree, widened quadrants can overlap, and the last
                                // quadrant that contains the triangle wins.
                                child = j;
                            }
                        }

                        if (child == -1)
                        {
                            break;
                        }
                        else
                        {
                            int index = -1;

                            for (int j = 0; j < buildNodes[parentIndex].NodeIndices.Count; j++)
                            {
                                if (buildNodes[buildNodes[parentIndex].NodeIndices[j]].ChildType == child)
                                {
                                    index = j;
                                    break;
                                }
                            }

                            if (index == -1)
                            {
                                BuildNode parentNode = buildNodes[parentIndex];
                                BuildNode node = new BuildNode();
                                node.ChildType = child;
                                node.Box = childBoxes[child];
                                buildNodes.Add(node);
                                parentIndex = buildNodes.Count - 1;
                                parentBox = childBoxes[child];
                                parentNode.NodeIndices.Add(parentIndex);
                            }
                            else
                            {
                                parentIndex = buildNodes[parentIndex].NodeIndices[index];
                                parentBox = childBoxes[child];
                            }
                        }
                    }

                    // The node the descent ended in keeps it, also one too small to split.
                    buildNodes[parentIndex].TriangleIndices.Add(i);
                }

                this.nodes = new Node[buildNodes.Count];
                this.nodeStack = new int[buildNodes.Count];

                for (int i = 0; i < this.nodes.Length; i++)
                {
                    this.nodes[i].NodeIndices = buildNodes[i].NodeIndices.ToArray();
                    this.nodes[i].TriangleIndices = buildNodes[i].TriangleIndices.ToArray();
                    this.nodes[i].Box = buildNodes[i].Box;
                }

            }
            #endregion

            /// <summary>
            /// Returns octant childID of the parent. Each offset component picks the upper (1) or
            /// lower (0) half on its axis, so 0 is the upper corner on all three axes and 7 the
            /// lower one. Example: parent (0,0,0) to (4,2,2) with childID 2 gives offset (1,0,1)
            /// and half size (2,1,1), so the box is (2,0,1) to (4,1,2) before widening.
            /// </summary>
            private Delta.Utilities.Datatypes.Collisions.BoundingBox CreateAABox(Delta.Utilities.Datatypes.Collisions.BoundingBox parentBox, int childID)
            {
                Vector newSize = (parentBox.Max - parentBox.Min) * 0.5f;

                // Setup Childs
                Vector offset = new Vector();

                switch (childID)
                {
                    case 0:
                        offset = new Vector(1, 1, 1);
                        break;
                    case 1:
                        offset = new Vector(1, 1, 0);
                        break;
                    case 2:
                        offset = new Vector(1, 0, 1);
                        break;
                    case 3:
                        offset = new Vector(1, 0, 0);
                        break;
                    case 4:
                        offset = new Vector(0, 1, 1);
                        break;
                    case 5:
                        offset = new Vector(0, 1, 0);
                        break;
                    case 6:
                        offset = new Vector(0, 0, 1);
                        break;
                    case 7:
                        offset = new Vector(0, 0, 0);
                        break;
                    default:
                        // An out-of-range id only logs a warning. The offset stays zero, so the
                        // box equals that of child 7.
                        Log.Warning("Can't create a child for the octree. ChildID: " + childID);
                        break;
                }

                Delta.Utilities.Datatypes.Collisions.BoundingBox box = new Delta.Utilities.Datatypes.Collisions.BoundingBox();
                box.Min = parentBox.Min + new Vector(offset.X * newSize.X, offset.Y * newSize.Y, offset.Z * newSize.Z);
                box.Max = box.Min + newSize;

                // Widens each side by 0.00001 times the child size, so a triangle lying exactly on
                // a split plane can still count as contained in one child.
                const float epsilon = 0.00001f;
                box.Min -= epsilon * newSize;
                box.Max += epsilon * newSize;

                return box;
            }

            /// <summary>
            /// Returns quadrant childID. The offset only moves along X and Y, so every child sits
            /// at the parent's lower Z and keeps the parent's full Z extent.
            /// </summary>
            private Delta.Utilities.Datatypes.Collisions.BoundingBox CreateAABoxHorizontal(Delta.Utilities.Datatypes.Collisions.BoundingBox parentBox, int childID)
            {
                Vector newSize = (parentBox.Max - parentBox.Min) * 0.5f;

                // Setup Childs
                Vector offset = new Vector();
                // Quadrant numbers: 0 is lower X and lower Y, 1 is lower X and upper Y, 2 is upper
                // X and lower Y, and 3 is upper X and upper Y.
                switch (childID)
                {
                    case 0:
                        offset = new Vector(0, 0, 0);
                        break;
                    case 1:
                        offset = new Vector(0, 1, 0);
                        break;
                    case 2:
                        offset = new Vector(1, 0, 0);
                        break;
                    case 3:
                        offset = new Vector(1, 1, 0);
                        break;

                    default:
                        Log.Warning("Can't create a child for the octree. ChildID: " + childID);
                        break;
                }

                Delta.Utilities.Datatypes.Collisions.BoundingBox box = new Delta.Utilities.Datatypes.Collisions.BoundingBox();
                box.Min = parentBox.Min + new Vector(offset.X * newSize.X, offset.Y * newSize.Y, offset.Z * newSize.Z);
                box.Max = box.Min + new Vector(newSize.X, newSize.Y, parentBox.Max.Z - parentBox.Min.Z);

                // Z is widened by the half Z size as well, so each level's box is slightly taller
                // than its parent.
                const float epsilon = 0.00001f;
                box.Min -= epsilon * newSize;
                box.Max += epsilon * newSize;

                return box;
            }
            #endregion


            /// <summary>
            /// Builds a fresh Triangle from the current vertices on every call. The index is a
            /// triangle number as returned by the queries.
            /// </summary>
            public Triangle GetTriangle(int index)
            {
                Vector vertex0 = this.vertices[this.triangles[index].Index0];
                Vector vertex1 = this.vertices[this.triangles[index].Index1];
                Vector vertex2 = this.vertices[this.triangles[index].Index2];

                return new Triangle(vertex0, vertex1, vertex2);
            }

            /// <summary>
            /// Breadth-first walk from the root, with nodeStack used as a queue: current is the
            /// read index and last the write index. Children are queued only when the ray hits
            /// their parent's box. Every triangle whose own box the ray hits is returned, so
            /// results are candidates for an exact triangle test. Each triangle sits in one node
            /// and appears at most once.
            /// </summary>
            public int[] GetTrianglesIntersectRay(Delta.Utilities.Datatypes.Collisions.Ray ray)
            {
                // Needs a prior build: nodes is null before one, and every build makes at least
                // the root.
                if (this.nodes.Length == 0)
                {
                    return null;
                }

                int current = 0, last = 1;
                this.nodeStack[0] = 0;

                List<int> triangleIndices = new List<int>();

                while (current < last)
                {
                    int index = this.nodeStack[current];
                    current++;

                    if (Intersection.RayBoxIntersection(ray,
                            this.nodes[index].Box.Min, this.nodes[index].Box.Max))
                    {
                        for (int i = 0; i < this.nodes[index].TriangleIndices.Length; i++)
                        {
                            if (Intersection.RayBoxIntersection(ray,
                                    this.triangleBoxes[this.nodes[index].TriangleIndices[i]].Min,
                                    this.triangleBoxes[this.nodes[index].TriangleIndices[i]].Max))
                            {
                                triangleIndices.Add(this.nodes[index].TriangleIndices[i]);
                            }
                        }
                        int nodeIndicesCount = this.nodes[index].NodeIndices.Length;
                        for (int i = 0; i < nodeIndicesCount; i++)
                        {
                            this.nodeStack[last++] = this.nodes[index].NodeIndices[i];
                        }
                    }
                }

                return triangleIndices.ToArray();
            }

            /// <summary>
            /// Returns the collection of triangle indices that intersect the ray.
            /// </summary>
            /// <param name="ray">Ray to test against the octree which holds the triangle mesh.</param>
            /// <returns>Collection of triangle indices that intersect the ray.</returns>
            public int[] GetTrianglesIntersectRayHorizontal(Delta.Utilities.Datatypes.Collisions.Ray ray)
            {
                if (this.nodes.Length == 0)
                {
                    return null;
                }

                int current = 0, last = 1;
                this.nodeStack[0] = 0;

                List<int> triangleIndices = new List<int>();

                while (current < last)
                {
                    int index = this.nodeStack[current];
                    current++;

                    // ContainsHorizontal on the node box and on each triangle box decides both the
                    // descent and the filtering here, matching the tree BuildOctreeHorizontal
                    // makes.
                    if (this.nodes[index].Box.ContainsHorizontal(ray))
                    {
                        for (int i = 0; i < this.nodes[index].TriangleIndices.Length; i++)
                        {
                            if (this.triangleBoxes[this.nodes[index].TriangleIndices[i]].ContainsHorizontal(ray))
                            {
                                triangleIndices.Add(this.nodes[index].TriangleIndices[i]);
                            }
                        }
                        int nodeIndicesCount = this.nodes[index].NodeIndices.Length;
                        for (int i = 0; i < nodeIndicesCount; i++)
                        {
                            this.nodeStack[last++] = this.nodes[index].NodeIndices[i];
                        }
                    }
                }

                return triangleIndices.ToArray();
            }


            /// <summary>
            /// Returns the collection of triangle indices that intersect the given box.
            /// </summary>
            /// <param name="testBox">Test box against the octree which holds the triangle mesh.</param>
            /// <returns>Collection of triangle indices that intersect the box.</returns>
            public int[] GetTrianglesIntersectBox(Delta.Utilities.Datatypes.Collisions.BoundingBox testBox)
            {
                if (this.nodes.Length == 0)
                {
                    return null;
                }

                int current = 0, last = 1;
                this.nodeStack[0] = 0;

                List<int> triangleIndices = new List<int>();

                while (current < last)
                {
                    int index = this.nodeStack[current];
                    current++;

                    // Any result other than Disjoint passes, for the node box and the triangle
                    // boxes alike.
                    if (this.nodes[index].Box.Contains(testBox) != Delta.Utilities.Datatypes.Collisions.ContainmentType.Disjoint)
                    {
                        for (int i = 0; i < this.nodes[index].TriangleIndices.Length; i++)
                        {
                            if (this.triangleBoxes[this.nodes[index].TriangleIndices[i]].Contains(testBox) !=
                                Delta.Utilities.Datatypes.Collisions.ContainmentType.Disjoint)
                            {
                                triangleIndices.Add(this.nodes[index].TriangleIndices[i]);
                            }
                        }
                        int nodeIndicesCount = this.nodes[index].NodeIndices.Length;
                        for (int i = 0; i < nodeIndicesCount; i++)
                        {
                            this.nodeStack[last++] = this.nodes[index].NodeIndices[i];
                        }
                    }
                }

                return triangleIndices.ToArray();
            }

            /// <summary>
            /// Returns the collection of triangle indices that intersect the given box.
            /// </summary>
            /// <param name="testBox">Test box against the octree which holds the triangle mesh.</param>
            /// <returns>Collection of triangle indices that intersect the box.</returns>
            public int[] GetTrianglesIntersectBoxHorizontal(Delta.Utilities.Datatypes.Collisions.BoundingBox testBox)
            {
                if (this.nodes.Length == 0)
                {
                    return null;
                }

                int current = 0, last = 1;
                this.nodeStack[0] = 0;

                List<int> triangleIndices = new List<int>();

                while (current < last)
                {
                    int index = this.nodeStack[current];
                    current++;

                    // Same walk as GetTrianglesIntersectBox, with ContainsHorizontal in place of
                    // Contains.
                    if (this.nodes[index].Box.ContainsHorizontal(testBox) != Delta.Utilities.Datatypes.Collisions.ContainmentType.Disjoint)
                    {
                        for (int i = 0; i < this.nodes[index].TriangleIndices.Length; i++)
                        {
                            if (this.triangleBoxes[this.nodes[index].TriangleIndices[i]].ContainsHorizontal(testBox) !=
                                Delta.Utilities.Datatypes.Collisions.ContainmentType.Disjoint)
                            {
                                triangleIndices.Add(this.nodes[index].TriangleIndices[i]);
                            }
                        }
                        int nodeIndicesCount = this.nodes[index].NodeIndices.Length;
                        for (int i = 0; i < nodeIndicesCount; i++)
                        {
                            this.nodeStack[last++] = this.nodes[index].NodeIndices[i];
                        }
                    }
                }

                return triangleIndices.ToArray();
            }

            
            #region Debug
            /// <summary>
            /// Outlines every node box in blue for either tree kind. It needs a prior build.
            /// </summary>
            internal void Draw()
            {
                for (int i = 0; i < this.nodes.Length; i++)
                {
                    Box.DrawOutline(this.nodes[i].Box.Min, this.nodes[i].Box.Max, Color.Blue);
                }
            }
            #endregion
        }
    }
    #endregion

    #region Primitive classes
    namespace Geometry
    {
        namespace Primitives
        {
            /// <summary>
            /// Plane in normal-and-offset form. DistanceTo returns Normal dot p plus D, which is
            /// signed and positive on the side the normal points to.
            /// </summary>
            public class Plane : Primitive
            {
                #region Vars
                private Vector normal;
                #endregion

                #region Properties
                public Vector Normal { 
                    get
                    {
                        return normal;
                    }
                    // Non-unit input is normalized first, so DistanceTo gives true lengths even
                    // when the plane is built from a raw difference vector, as Tick does.
                    set
                    {
                        // If it has a length of 1 we don't need it to be set.
                        if (value.IsNormalized == false)
                        {
                            value.Normalize();
                        }
                        normal = value;
                    }
                }

                public float D { get; set; }
                #endregion

                #region Constructor
                public Plane(Vector setNormal, Vector setPosition)
                    : base(PrimitiveType.Plane)
                {
                    Position = setPosition;
                    LastPosition = setPosition;
                    Normal = setNormal;

                    // Example: normal (0,2,0) becomes (0,1,0), position (0,3,0) gives D = -3, and
                    // DistanceTo((5,7,1)) is 7 - 3 = 4. D is set only here, so later changes to
                    // Normal or Position leave it unchanged.
                    D = -Vector.Dot(this.Normal, this.Position);
                }
                #endregion

                #region Public Methods
                public override void Draw(Color color)
                {
                }

                public float DistanceTo(Vector position)
                {
                    return Vector.Dot(Normal, position) + D;
                }
                #endregion
            }

            #region Primitive
            /// <summary>
            /// Shape state shared by the physics: Position is where the shape is requested to be,
            /// LastPosition is where it was last accepted, and Movement is derived from the two.
            /// </summary>
            public abstract class Primitive
            {
                #region Properties
                public PrimitiveType Type { get; private set; }

                public Vector Position { get; set; }
                public Vector LastPosition { get; set; }
                
                public Vector Movement { 
                    get
                    {
                        return Position - LastPosition;
                    }
                    set
                    {
                        // Setting Movement keeps Position and moves LastPosition back. For
                        // example, Position (5,0,0) with Movement (2,0,0) gives LastPosition
                        // (3,0,0).
                        LastPosition = Position - value;
                    }
                }

                public Vector Orientation { get; set; }

                public bool PositionChanged
                {
                    get
                    {
                        // The 0.01 threshold decides which bodies Tick starts with. Smaller
                        // requested moves are left unresolved.
                        return Movement.Length >= 0.01f;
                    }
                }
                #endregion

                #region Constructor
                /// <summary>
                /// Provides a primitive.
                /// </summary>
                /// <param name="setType">Type of primitive.</param>
                public Primitive(PrimitiveType setType)
                {
                    Type = setType;
                    // Both positions start at zero, so Movement is zero until Position is set.
                    Position = Vector.Zero;
                    LastPosition = Vector.Zero;
                    Orientation = Vector.Zero;
                }
                #endregion

                #region Public Methods
                public abstract void Draw(Color color);

                /// <summary>
                /// The base returns a default-constructed box, and Sphere overrides it.
                /// </summary>
                public virtual Delta.Utilities.Datatypes.Collisions.BoundingBox GetBoundingBox()
                {
                    return new Delta.Utilities.Datatypes.Collisions.BoundingBox();
                }

                /// <summary>
                /// Defaults to the stationary box. Sphere overrides it to cover the whole move.
                /// </summary>
                public virtual Delta.Utilities.Datatypes.Collisions.BoundingBox GetMovingBoundingBox()
                {
                    return GetBoundingBox();
                }
                #endregion
            }
            #endregion

            #region Sphere
            public class Sphere : Primitive
            {
                #region Properties
                public float Radius { get; set; }
                #endregion

                #region Constructor
                public Sphere(Vector setPosition, float setRadius)
                    : base(PrimitiveType.Sphere)
                {
                    Position = setPosition;
                    LastPosition = setPosition;

                    Radius = setRadius;
                }
                #endregion

                #region Public Methods
                public override void Draw(Color color)
                {
                    Delta.Rendering.Basics.Drawing.Sphere.DrawOutline(Position, Radius, color);
                }

                public override Delta.Utilities.Datatypes.Collisions.BoundingBox GetBoundingBox()
                {
                    // Cube around the centre with half-width Radius on each axis.
                    Vector min = this.Position - Vector.One * this.Radius;
                    Vector max = this.Position + Vector.One * this.Radius;

                    return new Delta.Utilities.Datatypes.Collisions.BoundingBox(min, max);
                }

                public override Delta.Utilities.Datatypes.Collisions.BoundingBox GetMovingBoundingBox()
                {
                    // Covers the sphere at both its start and end positions. LastPosition (0,0,0),
                    // Position (3,1,0) and radius 1 give (-1,-1,-1) to (4,2,1).
                    Vector min = Vector.Min(this.LastPosition, this.Position) - Vector.One * this.Radius;
                    Vector max = Vector.Max(this.LastPosition, this.Position) + Vector.One * this.Radius;

                    return new Delta.Utilities.Datatypes.Collisions.BoundingBox(min, max);
                }
                #endregion
            }
            #endregion
        }
    }
    #endregion
}
