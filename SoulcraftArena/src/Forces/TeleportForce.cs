/*
 * Carries a fixed offset that starts inactive and never changes, so the next ForceSystem.Tick
 * removes it. Only GetCalculatedForce calls made before that Tick include the offset.
 */
using Delta.Utilities.Datatypes;

namespace SoulcraftArena.Forces
{
    class TeleportForce : BaseForce
    {
        Vector vector;
        public TeleportForce(Vector setVector)
        {
            this.IsActive = false;
            this.vector = setVector;
        }

        public override void Tick()
        {
        }

        public override Vector GetCalculatedVector(Vector sourceVector)
        {
            var newVec = sourceVector + this.vector;
            return newVec;
        }
    }
}
