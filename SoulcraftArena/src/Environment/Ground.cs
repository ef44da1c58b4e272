/*
 * Wraps a named mesh as a physics mesh placed at the given position, then sets IsActive to false
 * as soon as it is built.
 */
using System;
using SoulcraftArena.Physic;
using SoulcraftArena.Engine;
using Delta.Rendering.Models;
using Delta.Utilities.Datatypes;

namespace SoulcraftArena.Environment
{
    public class Ground : PhysicMesh
    {
        public Ground(string setName, Vector setPosition)
            : base(new Mesh(setName, false), setPosition)
        {
            IsActive = false;
        }
    }
}
