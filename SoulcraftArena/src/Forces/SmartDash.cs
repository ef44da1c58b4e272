/*
 * Dashes the caster toward a target unit or a fixed point, sized so the remaining offset would be
 * covered over the given duration. Every tick recomputes the offset and divides it by duration, so
 * the step shrinks as the caster closes in. The force ends when the duration has passed, when the
 * target dies or is a tower, or when the caster comes within 1.5 units.
 */
using Delta.Engine;
using Delta.Utilities.Datatypes;
using Delta.Utilities.Helpers;
using SoulcraftArena.Entities;
using SoulcraftArena.Entities.Units;
using SoulcraftArena.Entities.Units.Player;

namespace SoulcraftArena.Forces
{
    class SmartDash : BaseForce
    {
        float duration;
        float passedTime;
        float lenghtMaxRange;
        BaseUnit targetUnit;
        BaseUnit caster;
        Vector targetPosition;
        float distanceTraveled;
        Vector currentForceVector;
        Vector lastDistance;
        public SmartDash(float setDuration, BaseUnit player, BaseUnit target, float maxDistance)
        {
            this.IsActive = true;
            this.duration = setDuration;
            this.lenghtMaxRange = maxDistance;
            this.targetUnit = target;
            this.caster = player;
            this.distanceTraveled = 0;
            this.passedTime = 0;

        }
        public SmartDash(float setDuration, BasePlayer player, Vector position, float maxDistance)
        {

            this.IsActive = true;
            this.duration = setDuration;
            this.caster = player;
            this.targetPosition = position;
            this.lenghtMaxRange = maxDistance;
            this.distanceTraveled = 0;


        }

        public override void Tick()
        {

            // These checks return before any vector update, so the last cached vector stays as it
            // was.
            if ((this.targetUnit != null && (this.targetUnit.IsDead || this.targetUnit.IsTower)) || (this.passedTime > this.duration))
            {
                IsActive = false;
                return;
            }
            Vector direction = Vector.Zero;
            if (this.targetUnit != null)
            {
                direction = this.targetUnit.Position - this.caster.Position;
            }
            else
            {
                direction = this.targetPosition - this.caster.Position;

            }
            if(direction.Length < 1.5f)
            {
                IsActive = false;
            }

           

            // With duration 0.5, an offset of (10, 4, 2) gives a force of (20, 8, 0). Zeroing Z
            // keeps the dash flat.
            Vector force = direction / this.duration;
            force.Z = 0;
            lastDistance = direction;

            if (this.distanceTraveled > this.lenghtMaxRange)
            {
                this.IsActive = false;
            }
            else
            {
                this.currentForceVector = force;
            }

            // Time advances after the vector is set. The tick that pushes passedTime past duration
            // still applies its force, and the next tick ends it.
            passedTime += Time.TickDelta;
        }

        public override Vector GetCalculatedVector(Vector sourceVector)
        {
            var newVec = sourceVector + this.currentForceVector;
            return newVec;
        }

    }
}
