/*
 * Stores a triangle as its first vertex in Position and LastPosition plus Edge0 and Edge1 to the
 * other two vertices, derives a unit normal on each read, and draws the three outline edges.
 */
using Delta.Rendering.Basics.Drawing;
using Delta.Utilities.Datatypes;
using Vector = Delta.Utilities.Datatypes.Vector;

namespace SoulcraftPhysics.Geometry.Primitives
{
    public class Triangle : Primitive
    {
        public Triangle(Vector v0, Vector v1, Vector v2)
            : base(PrimitiveType.Triangle)
        {
            Position = v0;
            LastPosition = v0;
            Edge0 = v1 - v0;
            Edge1 = v2 - v0;
        }

        public Vector Edge0 { get; private set; }
        public Vector Edge1 { get; private set; }
        public Vector Normal
        {
            get
            {
                // Edge0 × Edge1 faces the side from which v0, v1, v2 run counter-clockwise.
                Vector normal = Vector.Cross(Edge0, Edge1);
                normal.Normalize();
                return normal;
            }
        }

        public override void Draw(Color color)
        {
            Line.Draw(Position, Edge0+Position, color);
            Line.Draw(Edge0 + Position, Edge1 + Position, color);
            Line.Draw(Edge1 + Position, Position, color);
        }
    }
}
