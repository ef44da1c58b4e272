/*
 * Builds a physics mesh from a named mesh at the given position; unlike Ground, it does not change
 * IsActive.
 */
using SoulcraftArena.Physic;
using Delta.Rendering.Models;
using Delta.Utilities.Datatypes;

namespace SoulcraftArena.Environment
{
    public class Wall : PhysicMesh
    {
        public Wall(string setName, Vector setPosition)
            : base(new Mesh(setName, false), setPosition)
        {
        }
    }
}
