/*
 * Wraps the SoulcraftPhysics body in shapes the game can move, test against rays and draw for
 * debugging. PhysicObject creates an active, non-static body and forwards position, orientation
 * and flags to it. Each subclass adds its primitive to that body and enables it. PhysicMesh is a
 * static triangle mesh that can also bucket its triangles into a 2D grid: IntersectAll uses that
 * grid, while Intersect tests the whole mesh. PhysicSphere is a movable sphere whose IntersectAll
 * always returns an empty list.
 */
using System.Collections.Generic;

using Delta;
using SoulcraftPhysics;
using SoulcraftPhysics.Collision;
using SoulcraftPhysics.Physics;
using SoulcraftPhysics.Geometry.Primitives;
using Delta.Utilities.Datatypes;
using Delta.Utilities.Datatypes.Collisions;
using Delta.Rendering.Models;
using SoulcraftArena.Entities;
using SoulcraftArena.Entities.Units;
using SoulcraftArena.Engine;
using Delta.Utilities.Helpers;

namespace SoulcraftArena.Physic
{
    /// <summary>
    /// Pairs one mesh triangle with its axis-aligned box so the triangle can be placed in the
    /// Segmented2DList built by SplitPhysicsByLevelPart.
    /// </summary>
    public class BoundingPositionBox : IPosition
    {
        public BoundingBox BoundingBox;
        public Triangle Triangle;

        /// <summary>
        /// Position is the box's Min corner. Setting it moves Min only and leaves Max unchanged.
        /// </summary>
        public Vector Position
        {
            get
            {
                return this.BoundingBox.Min;
            }
            set
            {
                BoundingBox.Min = value;
            }
        }

        public Vector PositionInterpolated
        {
            get
            {
                return this.Position;
            }
        }
    }

    public class PhysicMesh : PhysicObject
    {
        protected TriangleMesh triangleMesh;
        /// <summary>
        /// Null until SplitPhysicsByLevelPart runs, so GetVisibleTris and IntersectAll need that
        /// call first.
        /// </summary>
        Segmented2DList<BoundingPositionBox> segmentedMesh;

        public PhysicMesh(Mesh deltaMesh, Vector setPosition)
        {
            triangleMesh = new TriangleMesh(setPosition);

            triangleMesh.CreateMesh(deltaMesh);

            this.body.AddPrimitive(triangleMesh);
            this.body.Enable();
            this.Position = setPosition;
            // Setting IsStatic to true here overrides the false set by the PhysicObject
            // constructor, which runs first.
            this.IsStatic = true;
        }

        /// <summary>
        /// Takes an already built mesh and adopts its position instead of creating a new mesh.
        /// </summary>
        public PhysicMesh(TriangleMesh setTriangleMesh)
        {
            triangleMesh = setTriangleMesh;
            this.body.AddPrimitive(triangleMesh);
            this.body.Enable();
            this.Position = setTriangleMesh.Position;
            this.IsStatic = true;
        }

        public override BoundingBox GetBoundingBox()
        {
            return triangleMesh.GetBoundingBox();
        }

        /// <summary>
        /// Counts the triangles that segmentedMesh.ForEach yields for the ray's Position and the
        /// grid's block size, without testing the ray against them.
        /// </summary>
        public int GetVisibleTris( Ray ray)
        {
             List<Triangle> visibleTriangles = new List<Triangle>();
            segmentedMesh.ForEach(delegate (BoundingPositionBox box)
            {
                visibleTriangles.Add(box.Triangle);
                return true;

            }, ray.Position, segmentedMesh.BlockSize);
            return visibleTriangles.Count;
        }

        public override void IntersectAll(Ray ray, out List<RayCollisionInfo> collisions)
        {
            List<Triangle> visibleTriangles = new List<Triangle>();
            segmentedMesh.ForEach(delegate (BoundingPositionBox box)
            {
                visibleTriangles.Add(box.Triangle);
                return true;

            }, ray.Position, segmentedMesh.BlockSize);

            // Only the grid-selected triangles are tested here, unlike Intersect, which checks the
            // whole triangle mesh.
            CollisionCheck.IntersectAll(ray, visibleTriangles.ToArray(), out collisions);
        }

        /// <summary>
        /// Builds the grid over the given area from the triangles held in the mesh's octree.
        /// Calling it again replaces the earlier grid.
        /// </summary>
        public void SplitPhysicsByLevelPart(float blockSize, Vector minPosition, Vector maxPosition)
        {
           
            segmentedMesh = new Segmented2DList<BoundingPositionBox>(blockSize, minPosition, maxPosition);
            BoundingPositionBox[] boxes = new BoundingPositionBox[triangleMesh.NumTriangles];
             BoundingBox finalBB = new BoundingBox(new Vector(float.PositiveInfinity, float.PositiveInfinity, float.PositiveInfinity),
                                                         new Vector(float.NegativeInfinity, float.NegativeInfinity, float.NegativeInfinity));
            for (int i = 0; i < triangleMesh.NumTriangles; i++)
            {
                Triangle t = triangleMesh.Octree.GetTriangle(i);
                boxes[i] = new BoundingPositionBox();
                boxes[i].Triangle = t;
                boxes[i].BoundingBox= new BoundingBox();

                // Builds the box from the triangle's three corners: Position, Position+Edge0 and
                // Position+Edge1. For example, Position (0,0,0), Edge0 (2,0,0) and Edge1 (0,3,1)
                // give Min (0,0,0) and Max (2,3,1).
                boxes[i].BoundingBox.Min = Vector.Min(t.Edge0 + t.Position, Vector.Min(t.Edge1 + t.Position, t.Position));
                boxes[i].BoundingBox.Max = Vector.Max(t.Edge0 + t.Position, Vector.Max(t.Edge1 + t.Position, t.Position));
                finalBB.Min = Vector.Min(finalBB.Min, boxes[i].BoundingBox.Min);
                finalBB.Max = Vector.Max(finalBB.Max, boxes[i].BoundingBox.Max);

                segmentedMesh.Add(boxes[i]);
            }
        }

        public override bool Intersect(Ray ray, out Vector position, out Vector normal)
        {
            return CollisionCheck.Intersect(ray, this.triangleMesh, out position, out normal);
        }

        public override void DrawDebug(Color color)
        {
            this.triangleMesh.Draw(color);
        }
    }

    public abstract class PhysicObject
    {
        protected Body<PhysicEntity> body;

        public Vector Position
        {
            get
            {
                return this.body.Position;
            }
            set
            {
                this.body.Position = value;
            }
        }

        public Vector Orientation
        {
            get
            {
                return this.body.Orientation;
            }
            set
            {
                this.body.Orientation = value;
            }
        }

        public bool IsStatic
        {
            get
            {
                return this.body.IsStatic;
            }
            set
            {
                this.body.IsStatic = value;
            }
        }

        public bool IsActive
        {
            get
            {
                return this.body.IsActive;
            }
            set
            {
                this.body.IsActive = value;
            }
        }

        public Body<PhysicEntity> Body
        {
            get
            {
                return this.body;
            }
        }

        /// <summary>
        /// Subclasses without a shape report a default-constructed box.
        /// </summary>
        public virtual BoundingBox GetBoundingBox()
        {
            var zeroBox = new BoundingBox();

            return zeroBox;
        }

        /// <summary>
        /// Runs before each subclass constructor, so the body exists when subclasses add primitives
        /// to it.
        /// </summary>
        public PhysicObject()
        {
            this.body = new Body<PhysicEntity>();
            this.IsActive = true;
            this.IsStatic = false;
        }

        public virtual void DrawDebug(Color color)
        {
        }

        /// <summary>
        /// Disables the body instead of discarding it, and the reference to it is kept.
        /// </summary>
        public virtual void Dispose()
        {
            if (this.body != null)
            {
                this.body.Disable();
            }
        }

        public abstract bool Intersect(Ray ray, out Vector position, out Vector normal);

        public abstract void IntersectAll(Ray ray, out List<RayCollisionInfo> collisions);
    }

    public class PhysicSphere : PhysicObject
    {
        Sphere sphere;

        public float Radius
        {
            get
            {
                return this.sphere.Radius;
            }
            set
            {
                this.sphere.Radius = value;
            }
        }

        public PhysicSphere(float setRadius, Vector setPosition)
        {
            // The body's own Position is not assigned here, unlike in PhysicMesh.
            this.sphere = new Sphere(setPosition, setRadius);
            this.body.AddPrimitive(sphere);
            this.body.Enable();
            this.IsActive = true;
            this.IsStatic = false;
        }

        public override BoundingBox GetBoundingBox()
        {
            return this.sphere.GetBoundingBox();
        }

        public override bool Intersect(Ray ray, out Vector position, out Vector normal)
        {
            return CollisionCheck.Intersect(ray, this.sphere, out position, out normal);
        }

        /// <summary>
        /// Returns an empty list, so only Intersect tests rays against the sphere.
        /// </summary>
        public override void IntersectAll(Ray ray, out List<RayCollisionInfo> collisions)
        {
            collisions = new List<RayCollisionInfo>();
        }

        public override void DrawDebug(Color color)
        {
            this.sphere.Draw(color);
        }
    }
}
