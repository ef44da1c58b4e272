/*
 * Abstract force that ForceSystem ticks each frame and folds into a running vector until IsActive
 * turns false.
 */
using Delta.Utilities.Datatypes;
using SoulcraftArena.Entities;

namespace SoulcraftArena.Forces
{
    public abstract class BaseForce
    {
        public bool IsActive { get; protected set; }

        protected BaseForce()
        {
        }

        public abstract void Tick();

        public abstract Vector GetCalculatedVector(Vector sourceVector);
    }
}
