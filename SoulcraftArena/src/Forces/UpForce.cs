/*
 * Builds and then removes an upward push that is added only to the Z axis of a vector. Each Tick
 * first grows the accumulated value along a falloff curve. Once the curve's scale drops to the
 * reduction threshold, the value holds for the keep-up time. It then runs the curve backwards,
 * subtracting until the scale climbs back to one, and the force deactivates itself.
 */
using Delta.Engine;
using Delta.Utilities.Datatypes;
using Delta.Utilities.Helpers;

namespace SoulcraftArena.Forces
{
    public class UpForce : BaseForce
    {
        /// <summary>
        /// Serves twice: as the scale at or below which rising stops, and as the factor applied to
        /// the accumulated value in the output vector.
        /// </summary>
        private const float ForceReductionMultiplier = 0.01f;

        private float value;
        private float falloff;
        private FalloffType falloffType;
        private float keepUpTime;
        private float activeTime;
        /// <summary>
        /// Running total of the push; it grows while rising and shrinks while descending.
        /// </summary>
        private float currentValue;
        private bool isFlyDown;

        public UpForce(float setValue, float setFalloff, FalloffType setFalloffType, float setKeepUpTime)
        {
            IsActive        = true;
            value           = setValue;
            falloff         = setFalloff;
            falloffType     = setFalloffType;
            keepUpTime      = setKeepUpTime;
            isFlyDown       = false;
            activeTime      = 0.0f;
        }

        public override void Tick()
        {
            // Descent walks activeTime back down, so the curve is replayed in reverse.
            if (isFlyDown)
            {
                activeTime -= Time.TickDelta;

                float keepScale = 1.0f;
                switch (falloffType)
                {
                    case FalloffType.Linear:
                        keepScale = 1.0f - (activeTime * falloff);
                        break;
                    case FalloffType.Logarithm:
                        keepScale = 1.0f - (activeTime * activeTime * falloff);
                        break;
                    case FalloffType.Circle:
                        keepScale = MathHelper.Cos(MathHelper.Clamp(falloff * activeTime, 0.0f, 90.0f));
                        break;
                    case FalloffType.Binary:
                        keepScale = (activeTime < falloff) ? 1.0f : 0.0f;
                        break;
                }

                // Returning to full scale means activeTime is back near the start of the curve;
                // for Linear, that is activeTime at or below zero.
                if (keepScale >= 1.0f)
                {
                    IsActive = false;
                    return;
                }

                currentValue -= value * keepScale;
            }
            else
            {
                activeTime += Time.TickDelta;

                float keepScale = 1.0f;
                switch (falloffType)
                {
                    case FalloffType.Linear:
                        keepScale = 1.0f - (activeTime * falloff);
                        break;
                    case FalloffType.Logarithm:
                        keepScale = 1.0f - (activeTime * activeTime * falloff);
                        break;
                    case FalloffType.Circle:
                        keepScale = MathHelper.Cos(MathHelper.Clamp(falloff * activeTime, 0.0f, 90.0f));
                        break;
                    case FalloffType.Binary:
                        keepScale = (activeTime < falloff) ? 1.0f : 0.0f;
                        break;
                }

                // Hold phase: undoing the increment freezes activeTime, so the curve stays at its
                // floor while keepUpTime counts down.
                if (keepScale <= ForceReductionMultiplier)
                {
                    keepUpTime -= Time.TickDelta;
                    activeTime -= Time.TickDelta;

                    if (keepUpTime < 0.0f)
                    {
                        isFlyDown = true;
                        // Leaves activeTime one tick past its frozen value, so descent starts from
                        // there.
                        activeTime += Time.TickDelta;
                    }
                }
                else
                {
                    // With Linear, value 10, falloff 0.5 and activeTime 1, keepScale is 0.5 and 5
                    // is added.
                    currentValue += value * keepScale;
                }
            }
        }

        public override Vector GetCalculatedVector(Vector sourceVector)
        {
            // Only Z is raised; a currentValue of 200 adds 2.
            return sourceVector + Vector.UnitZ * currentValue * ForceReductionMultiplier;
        }
    }
}
