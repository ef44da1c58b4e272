/*
 * Mesh primitive whose triangles live in an octree. Either CreateMesh overload offsets each vertex
 * by Position, the Mesh overload also by the mesh's PositionOffset, then adds the triangles by
 * index and builds the horizontal octree, which the collision queries, triangle count, bounding
 * box and drawing all read.
 */
using Delta.Rendering.Models;
using Delta.Utilities.Datatypes;
using Delta.Utilities.Datatypes.Collisions;
using System.Collections.Generic;
using Vector = Delta.Utilities.Datatypes.Vector;

namespace SoulcraftPhysics.Geometry.Primitives
{
    public class TriangleMesh : Primitive
    {
        private Octree octree;

        public int NumTriangles { get { return octree.NumTriangles; } }
        public Octree Octree { get { return octree; } }

        public TriangleMesh(Vector position)
            : base(PrimitiveType.TriangleMesh)
        {
            octree = new Octree();
            Position = position;
            LastPosition = position;
        }

        public void CreateMesh(Mesh deltaMesh)
        {
            List<Vector> vertices = new List<Vector>();
            for (int i = 0; i < deltaMesh.Geometry.Data.NumberOfUsedVertices; i++)
            {
                Vector v = deltaMesh.Geometry.Data.GetPosition(i) + deltaMesh.PositionOffset + Position;
                vertices.Add(v);
            }

            // Indices are taken unchanged from the mesh data and refer to positions in the list
            // built above.
            octree.AddTriangles(vertices.ToArray(), deltaMesh.Geometry.Data.Indices);
            octree.BuildOctreeHorizontal();
        }

        public void CreateMesh(Vector[] vertices, ushort[] indices)
        {
            // Adds Position into the caller's array in place, so reusing that array for another
            // mesh offsets it again.
            for (int i = 0; i < vertices.Length; i++)
                vertices[i] += Position;

            octree.AddTriangles(vertices, indices);
            octree.BuildOctreeHorizontal();
        }

        public override BoundingBox GetBoundingBox()
        {
            return octree.BoundingBox;
        }

        public override void Draw(Color color)
        {
            for (int i = 0; i < octree.NumTriangles; i++)
                octree.GetTriangle(i).Draw(color);
        }
    }
}
