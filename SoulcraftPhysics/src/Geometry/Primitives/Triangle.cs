/*
 * Stores a triangle as its first vertex, kept in Position and LastPosition, plus two edge vectors
 * relative to it, so moving Position moves the whole triangle. Normal is recomputed on each read
 * as the normalized cross product of the edges, and Draw adds Position back to outline it.
 */
using System;
using Delta.Utilities.Datatypes;
using Delta.Rendering.Basics.Drawing;

namespace SoulcraftPhysics.Geometry.Primitives
{
    public class Triangle : Primitive
    {
        public Vector Edge0 { get; private set; }
        public Vector Edge1 { get; private set; }
        public Vector Normal { get { Vector normal = Vector.Cross(Edge0, Edge1); normal.Normalize(); return normal; } }

        public Triangle(Vector v0, Vector v1, Vector v2)
            : base(PrimitiveType.Triangle)
        {
            this.Position = v0;
            this.LastPosition = v0;
            this.Edge0 = v1 - v0;
            this.Edge1 = v2 - v0;
        }

        public override void Draw(Color color)
        {
            Line.Draw(this.Position, this.Edge0 + this.Position, color);
            Line.Draw(this.Edge0 + this.Position, this.Edge1 + this.Position, color);
            Line.Draw(this.Edge1 + this.Position, this.Position, color);
        }
    }
}
