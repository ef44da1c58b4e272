/*
 * Pushes a unit along its current ServerDirection with a strength that fades over time according
 * to a falloff curve. Tick advances the elapsed time, computes the fade factor and caches the
 * scaled vector. GetCalculatedVector then adds that cached vector, times four, to the running sum.
 */
using Delta.Engine;
using Delta.Utilities.Datatypes;
using Delta.Utilities.Helpers;
using SoulcraftArena.Entities;
using SoulcraftArena.Entities.Units;
using SoulcraftArena.Entities.Units.Player;

namespace SoulcraftArena.Forces
{
    public class LookDirectionForce : BaseForce
    {
        BaseUnit unit;
        private float strength;
        private float falloff;
        private FalloffType falloffType;
        private float activeTime;
        private Vector currentForceVector;

        public LookDirectionForce(BaseUnit setUnit, float setStrength, float setFalloff, FalloffType setFalloffType)
        {
            this.IsActive = true;
            this.unit = setUnit;
            this.strength = setStrength;
            this.falloff = setFalloff;
            this.falloffType = setFalloffType;
            this.activeTime = 0;
        }

        /// <summary>
        /// Scales the cached vector when it is added: strength 2 at half power adds 4 times
        /// ServerDirection.
        /// </summary>
        private const float ForceReductionMultiplier = 4f;

        public override void Tick()
        {
            //Przyjmujemy inne wspolczynniki oslabienia
            activeTime += Time.TickDelta;
            float activePower = 1f;
            // With Linear and falloff 0.5, power reaches 0.01 at time 1.98. The Logarithm case
            // fades with the square of the time. A type matched by no case keeps full power 1.
            switch (falloffType)
            {
                case FalloffType.Linear:
                    activePower = 1f - activeTime * this.falloff;
                    break;
                case FalloffType.Logarithm:
                    activePower = 1f - activeTime * activeTime * this.falloff;
                    break;
                case FalloffType.Circle:
                    activePower = MathHelper.Cos(MathHelper.Clamp(this.falloff * this.activeTime, 0, 90));
                    break;
                case FalloffType.Binary:
                    activePower = activeTime < this.falloff ? 1f : 0f;
                    break;
            }

            // Below this threshold the force ends, and the last cached vector is left as it was.
            if (activePower <= 0.01f)
            {
                this.IsActive = false;
                return;
            }
            this.currentForceVector = unit.ServerDirection * strength * activePower;
        }

        public override Vector GetCalculatedVector(Vector sourceVector)
        {
            var newVec = sourceVector + this.currentForceVector * ForceReductionMultiplier;
            return newVec;
        }
    }
}
