/*
 * Holds a list of forces, ticks them and adds their vectors into one movement vector. Tick drops
 * any force whose IsActive is false after its own Tick. A force therefore only counts in
 * GetCalculatedForce calls made before the Tick that removes it.
 */
using System;
using Delta.Utilities.Datatypes;
using System.Collections.Generic;


namespace SoulcraftArena.Forces
{
    public class ForceSystem
    {
        /// <summary>
        /// Reused scratch list. Removal waits until the loop ends so the indices into Forces stay
        /// valid while iterating.
        /// </summary>
        List<BaseForce> forcesToDelete = new List<BaseForce>();
        public IList<BaseForce> Forces { get; set; }
        public ForceSystem()
        {
            this.Forces = new List<BaseForce>();
        }

        public void Tick()
        {
            if (this.Forces.Count <= 0)
            {
                return;
            }
            for (int i = 0; i < this.Forces.Count; i++)
            {
                var force = this.Forces[i]; force.Tick();
                if (force.IsActive == false)
                {
                    this.forcesToDelete.Add(force);
                }
            }

            if (this.forcesToDelete.Count > 0)
            {
                for (int i = 0; i < this.forcesToDelete.Count; i++)
                {
                    var item = this.forcesToDelete[i];
                    this.Forces.Remove(item);
                }
                this.forcesToDelete.Clear();
            }
        }

        public Vector GetCalculatedForce()
        {
            Vector calculatedVector = Vector.Zero;
            foreach (var force in this.Forces)
            {
                // Each force receives the running sum and returns it with its own part added.
                calculatedVector = force.GetCalculatedVector(calculatedVector);
            }
            return calculatedVector;
        }
    }
}
