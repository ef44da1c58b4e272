/*
 * A force that adds a fixed vector, scaled by a power that starts at 1 and falls over time, to
 * whatever vector it is applied to. Tick advances the time by the tick delta and computes the
 * power for the chosen FalloffType. It stores the scaled vector for GetCalculatedVector and sets
 * IsActive false once the power is at most 0.01.
 */
using Delta.Engine;
using Delta.Utilities.Datatypes;
using Delta.Utilities.Helpers;

namespace SoulcraftArena.Forces
{
    /// <summary>
    /// Pushes the unit along a fixed vector, weakening over time by the chosen falloff; ends once
    /// its power drops to 0.01.
    /// </summary>
    public class PushForce : BaseForce
    {
        private Vector force;
        private float falloff;
        private FalloffType falloffType;
        private float activeTime;
        private Vector currentForceVector;

        public PushForce(Vector setForce, float setFalloff, FalloffType setFalloffType)
        {
            IsActive = true;
            force = setForce;
            falloff = setFalloff;
            falloffType = setFalloffType;
            activeTime = 0;
            currentForceVector = setForce;
        }

        public override void Tick()
        {
            activeTime += Time.TickDelta;
            float activePower = 1f;
            switch (falloffType)
            {
                case FalloffType.Linear:
                    // Example: falloff 2 gives power 0.5 after 0.25. Power reaches 0.01 at 0.495,
                    // which ends the force.
                    activePower = 1f - activeTime * falloff;
                    break;
                case FalloffType.Logarithm:
                    // Example: falloff 4 gives 1 - 0.25 * 0.25 * 4 = 0.75 after 0.25.
                    activePower = 1f - activeTime * activeTime * falloff;
                    break;
                case FalloffType.Circle:
                    activePower = MathHelper.Cos(MathHelper.Clamp(falloff * activeTime, 0, 90));
                    break;
                case FalloffType.Binary:
                    // Here falloff is how long the push stays at full power. After that, power
                    // drops to 0 and the force ends.
                    activePower = activeTime < falloff ? 1f : 0f;
                    break;
            }

            if (activePower <= 0.01f)
            {
                IsActive = false;
                return;
            }
            currentForceVector = force * activePower;
        }

        public override Vector GetCalculatedVector(Vector sourceVector)
        {
            return sourceVector + currentForceVector;
        }
    }
}
