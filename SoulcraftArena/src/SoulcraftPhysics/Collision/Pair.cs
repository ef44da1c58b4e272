/*
 * Groups two bodies of the same type parameter; the parameterless constructor leaves both null.
 */
using SoulcraftPhysics.Physics;

namespace SoulcraftPhysics.Collision
{
    /// <summary>
    /// A pair of bodies
    /// </summary>
    class Pair<T> 
    {
        public Body<T> Body1 { get; set; }
        public Body<T> Body2 { get; set; }

        public Pair() : this(null, null) { }
        public Pair(Body<T> first, Body<T> second)
        {
            Body1 = first;
            Body2 = second;
        }
    }
}
