/*
 * Runs collision response for a set of bodies held in one list, reached through a lazily created
 * singleton for each type argument. Each Tick takes the active bodies that moved and tests each
 * against every other active body. A body that hits is moved to just before its earliest contact,
 * and its leftover motion is slid along the contact plane. The bodies that still have movement
 * then go through the same steps again, for at most MaxPhysicsIterations rounds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Delta.Engine;
using SoulcraftPhysics.Physics;
using Delta.Utilities.Datatypes;
using Delta.Rendering.Basics.Drawing;
using Delta.Rendering.Basics.Fonts;
using SoulcraftPhysics.Collision;

namespace SoulcraftPhysics
{
    public class PhysicSystem<T>
    {
        #region public member variables
        /// <summary>
        /// Caps the rounds of one Tick; when the cap is reached, bodies still queued are put back
        /// at LastPosition, which also ends the loop.
        /// </summary>
        public const int MaxPhysicsIterations = 3;
        #endregion

        #region private member variables
        private List<Body<T>> bodies;
        /// <summary>
        /// One shared instance per type argument T, created on the first read of Instance; the
        /// constructor stays public, so other instances can exist alongside it.
        /// </summary>
        private static PhysicSystem<T> system;
        private System.Action<object, object> detectCallback;
        #endregion

        #region properties
        public static PhysicSystem<T> Instance
        {
            get
            {
                if (system == null)
                    system = new PhysicSystem<T>();
                return system;
            }
        }

        public bool Multithreaded { get; set; }

        public bool IsPaused { get; set; }
        #endregion

        #region constructors
        public PhysicSystem()
        {
            this.bodies = new List<Body<T>>();
            this.Multithreaded = false;
            this.IsPaused = false;

            this.detectCallback = new Action<object, object>(DetectCallback);
        }
        #endregion

        #region public methods
        /// <summary>
        /// A body already in the list is ignored, so adding it twice does not test it twice per
        /// round.
        /// </summary>
        public void AddBody(Body<T> body)
        {
            if (!this.bodies.Contains(body))
            {
                this.bodies.Add(body);
            }
        }

        public bool RemoveBody(Body<T> body)
        {
            bool success = this.bodies.Remove(body);
            return success;
        }

        public void Tick(float deltaTime)
        {
            if(!IsPaused)
            {
                if (Multithreaded)
                {
                    throw new NotImplementedException("Multithreading is currently not maintained");
                }
                else
                {
                    // activeCollisions holds the bodies tested in the current round and
                    // processedCollisions those that still have movement for the next; the two
                    // lists swap roles at the end of each round.
                    List<Body<T>> activeCollisions = new List<Body<T>>();
                    List<Body<T>> processedCollisions = new List<Body<T>>();
                    for (int i = 0; i < bodies.Count; i++)
                    {
                        // Only active bodies that have moved start the first round; resting ones
                        // take part only as passive partners.
                        if (bodies[i].IsActive && bodies[i].PositionChanged)
                            activeCollisions.Add(bodies[i]);
                    }

                    int iteration = 0;
                    while (activeCollisions.Count > 0)
                    {
                        iteration++;

                        for (int i = 0; i < activeCollisions.Count; i++)
                        {
                            var activeBody = activeCollisions[i];
                            for (int j = 0; j < bodies.Count; j++)
                            {
                                var passiveBody = bodies[j];

                                if (activeBody == passiveBody || !passiveBody.IsActive)
                                    continue;

                                // ProcessCollision keeps in activeBody.Collision only the hit with
                                // the smallest T0 found across all partners.
                                activeBody.ProcessCollision(passiveBody);
                            }

                            if (activeBody.Collision != null)
                            {
                                CollisionInfo<T> info = activeBody.Collision;
                                var OriginalMovement = activeBody.Movement;
                                // Moves the committed position to just short of contact: with
                                // Movement (2,0,0) and T0 0.5 the step is (1,0,0), shortened by
                                // 0.001 to 0.999 along X.
                                var Movement = OriginalMovement * info.T0;
                                float Length = Movement.Length;
                                Length -= 0.001f;
                                Movement.Normalize();
                                Vector tempPos = Movement;
                                Movement *= Length;
                                activeBody.LastPosition += Movement;
                                // The contact point is pulled back 0.001 along the movement
                                // direction as well, so it stays in line with the shortened step.
                                info.Position -= tempPos * 0.001f;

                                Movement = Vector.Zero;

                                // Movement is zero here, so the plane normal is the vector from
                                // the contact point to the new LastPosition, and the plane passes
                                // through the contact point.
                                Geometry.Primitives.Plane SlidingPlane = new Geometry.Primitives.Plane(activeBody.LastPosition + Movement - info.Position, info.Position);
                                var Distance = SlidingPlane.DistanceTo(activeBody.Position);

                                // Projects the intended destination onto the sliding plane by
                                // removing its signed distance along the normal; the offset from
                                // the contact point to that projection becomes the body's new
                                // target offset from LastPosition.
                                var newDestinationPoint = activeBody.Position - Distance * SlidingPlane.Normal;

                                //sliding vector
                                Vector newPos = newDestinationPoint - info.Position;

                                //next movement
                                activeBody.Position = activeBody.LastPosition + newPos;
                                activeBody.Collision = null;
                            }
                            else
                                activeBody.LastPosition = activeBody.Position;

                            // Bodies with remaining movement above 1e-5 are queued for another
                            // round; otherwise Position is snapped to LastPosition, dropping the
                            // tiny remainder.
                            if (activeBody.Movement.Length > 0.00001f)
                            {
                                if (!processedCollisions.Contains(activeBody))
                                    processedCollisions.Add(activeBody);
                            }
                            else
                                activeBody.Position = activeBody.LastPosition;
                        }

                        if (iteration >= MaxPhysicsIterations)
                        {
                            for (int i = 0; i < processedCollisions.Count; i++)
                            {
                                var body = processedCollisions[i];
                                if (body.PositionChanged)
                                    body.Position = body.LastPosition;
                            }
                            processedCollisions.Clear();
                        }

                        // After the swap, the queued bodies become the next round's active list,
                        // and the emptied list collects the round after that.
                        activeCollisions.Clear();
                        var temp = processedCollisions;
                        processedCollisions = activeCollisions;
                        activeCollisions = temp;
                    }
                }
            }
        }

        public void Clear()
        {
            bodies.Clear();
        }

        #endregion

        #region private thread methods
        /// <summary>
        /// Checks bodies from index first up to, but not including, last against every later body,
        /// so each pair is seen once; whichever body of the pair moved runs ProcessCollision, and
        /// the lower index is preferred.
        /// </summary>
        private void DetectCallback(object firstObj, object lastObj)
        {
            int first = System.Convert.ToInt32(firstObj);
            int last = System.Convert.ToInt32(lastObj);
            for (int i = first; i < last; i++)
            {
                if (!bodies[i].IsActive)
                    continue;

                for (int j = i + 1; j < bodies.Count; j++)
                {
                    var streetB = bodies[j];
                    if (!streetB.IsActive)
                        continue;

                    if (bodies[i].PositionChanged)
                    {
                        bodies[i].ProcessCollision(streetB);
                    }
                    else if (streetB.PositionChanged)
                    {
                        streetB.ProcessCollision(bodies[i]);
                    }
                }
            }
        }
        #endregion
    }
}
