/*
 * Adds a small circular offset, whose angle follows Time.Milliseconds, to the running vector. It
 * counts down from 5.0 by Time.TickDelta and ends once the count is below zero.
 */
using Delta.Engine;
using Delta.Utilities.Datatypes;
using Delta.Utilities.Helpers;

namespace SoulcraftArena.Forces
{
    public class RoundForce : BaseForce
    {
        float activeTime;

        public RoundForce()
        {
            this.IsActive = true;
            this.activeTime = 5.0f;
        }

        public override void Tick()
        {
            this.activeTime -= Time.TickDelta;
            if (this.activeTime < 0)
            {
                this.IsActive = false;
            }
        }

        public override Vector GetCalculatedVector(Vector sourceVector)
        {
            var newVec = sourceVector;
            // Sine and cosine of the same angle keep the offset's length at 0.01.
            newVec += new Vector(MathHelper.Sin(Time.Milliseconds * 0.5f) * 0.01f, MathHelper.Cos(Time.Milliseconds * 0.5f) * 0.01f, 0);
            return newVec;
        }
    }
}
