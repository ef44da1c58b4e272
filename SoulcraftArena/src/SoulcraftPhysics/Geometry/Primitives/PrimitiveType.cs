/*
 * Geometry primitive kinds: triangle, plane, sphere and triangle mesh.
 */
namespace SoulcraftPhysics.Geometry.Primitives
{
    public enum PrimitiveType
    {
        Triangle,
        Plane,
        Sphere,
        TriangleMesh,
    }
}
