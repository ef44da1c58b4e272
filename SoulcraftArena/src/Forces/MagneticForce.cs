/*
 * Pulls the caster at a constant speed per tick, toward a target unit or toward a fixed point when
 * built with a position. Tick recomputes the direction from the current positions, so a moving
 * target is followed. It also keeps a running distance that ends the force once it passes the
 * maximum.
 */
using System;
using Delta.Engine;
using Delta.Utilities.Datatypes;
using Delta.Utilities.Helpers;
using SoulcraftArena.Entities;
using SoulcraftArena.Entities.Units;
using SoulcraftArena.Entities.Units.Player;

namespace SoulcraftArena.Forces
{
    public class MagneticForce : BaseForce
    {
        float speed;
        float lenghtMaxRange;

        BaseUnit targetUnit;

        BaseUnit caster;
        Vector targetPosition;

        float distanceTraveled;
        Vector currentForceVector;

        public MagneticForce(float setSpeed, BaseUnit player, BaseUnit target,float maxDistance)
        {

            this.IsActive = true;
            this.speed = setSpeed;
            this.lenghtMaxRange = maxDistance;
            this.targetUnit = target;
            this.caster = player;
            this.distanceTraveled = 0;
        }

        public MagneticForce(float setSpeed, BasePlayer player, Vector position, float maxDistance)
        {

            this.IsActive = true;
            this.speed = setSpeed;
            this.caster = player;
            this.targetPosition = position;
            this.lenghtMaxRange = maxDistance;
            this.distanceTraveled = 0;


        }


        public override void Tick()
        {
            Vector direction;

            if (this.targetUnit != null)
            {
                direction = this.targetUnit.Position - this.caster.Position;
            }
            else
            {
                direction = this.targetPosition - this.caster.Position;

            }
            // Within 1.5 units the force is marked inactive, but this tick still refreshes the
            // vector. ForceSystem removes it at the end of the same Tick.
            if(direction.Length< 1.5f)
            {
                IsActive = false;
            }
            direction.Normalize();

            Vector force = direction * this.speed;

            // After normalizing, each tick adds the speed. With speed 0.5 and maxDistance 10, the
            // 21st tick reaches 10.5 and ends the force, leaving the 20th tick's vector cached.
            this.distanceTraveled += force.Length;

            if (this.distanceTraveled > this.lenghtMaxRange)
            {
                this.IsActive = false;
            }
            else
            {
                this.currentForceVector = force;
            }
        }

        public override Vector GetCalculatedVector(Vector sourceVector)
        {
            var newVec = sourceVector + this.currentForceVector;
            return newVec;
        }
    }
}
