/*
 * Walks a jungle creep back to its home position along a pathfinder route, rebuilt every 0.9
 * seconds and on the first update. The creep heads for the next path node until home is nearer
 * than that node, then aims at home directly. Within the node's reach distance on that last leg it
 * slows to half speed, and closer than 0.5 units it stops and switches to the idle state.
 */
using System;
using Delta.Rendering.Basics.Drawing;
using Delta.Utilities.Datatypes;
using Delta.Engine;
using SoulcraftArena.Controller;
using SoulcraftArena.Entities.Units;
using SoulcraftArena.Entities.Units.Enemies.JungleCreeps;
using SoulcraftArena.Helpers;
using SoulcraftArena.Engine.Pathfinding;
using SoulcraftArena.AI.States.Enemies;

namespace SoulcraftArena.AI.States.JungleCreeps
{
    public class ReturnState : BaseEnemyState
    {
        private const float RefreshPathTime = 0.9f;

        protected PathNode[] walkPath;
        protected int currentNodeId;
        protected bool reachedLastNode = false;

        private Vector target;

        private bool firstRun;
        private float refreshPathTimer;

        protected Pathfinder pathfinder
        {
            get { return Unit.ParentLevel.Pathfinder; }
        }

        protected PathNode nextNode
        {
            // Indexes past the end return the final node, so the last node keeps serving as the
            // target.
            get { return currentNodeId + 1 < walkPath.Length ? walkPath[currentNodeId + 1] : walkPath[walkPath.Length - 1]; }
        }

        public override void OnEntry()
        {
            firstRun = true;
            refreshPathTimer = RefreshPathTime;
        }

        public override void OnUpdate()
        {
            BaseJungleCreep jungleCreep = Unit as BaseJungleCreep;

            refreshPathTimer += Time.TickDelta;
            if (refreshPathTimer > RefreshPathTime || firstRun)
            {
                walkPath = pathfinder.Find(Unit.Position, jungleCreep.HomePosition);
                target = jungleCreep.HomePosition;
                currentNodeId = 0;
                // The overshoot past 0.9 is carried forward: a timer at 1.0 keeps 0.1.
                refreshPathTimer -= RefreshPathTime;
                reachedLastNode = false;

                firstRun = false;
            }

            Vector creepPosition = new Vector(Unit.Position.X, Unit.Position.Y, 0.0f);
            Vector homePosition = new Vector(jungleCreep.HomePosition.X, jungleCreep.HomePosition.Y, 0.0f);
            Vector nodePosition = new Vector(nextNode.Position.X, nextNode.Position.Y, 0.0f);
            float distanceToNode = Vector.Distance(creepPosition, nodePosition);
            float distanceToHome = Vector.Distance(creepPosition, homePosition);
            // Once set, reachedLastNode holds until the next path rebuild resets it, so the creep
            // keeps aiming at home.
            if (reachedLastNode || distanceToHome <= distanceToNode)
            {
                target = jungleCreep.HomePosition;
                reachedLastNode = true;
            }
            else
            {
                target = nextNode.Position;
            }

            Vector direction = target - Unit.Position;
            direction.Z = 0.0f;

            Vector nextNodePosition = new Vector(target.X, target.Y, 0.0f);
            float distanceToNextNode = Vector.Distance(creepPosition, nextNodePosition);

            if (Setup.RenderDebug)
            {
                Box.DrawOutline(target - Vector.Half, target + Vector.Half, Color.Orange);
            }

            // The arrival threshold comes from the next node's ReachDistance even on the home leg,
            // while the stop test below uses a fixed 0.5.
            if (distanceToNextNode <= nextNode.ReachDistance)
            {
                // Reached last node
                if (reachedLastNode)
                {
                    // Example: at 0.3 units from home the creep stops; at 0.8 units, with a reach
                    // distance of 1.0, it keeps approaching at half speed.
                    if (distanceToNextNode < 0.5f)
                    {
                        Unit.MovementData = ControllerData.Zero;

                        StateMachine.State = (int) UnitAIStates.Idle;
                    }
                    else
					{
						Unit.MovementData = new ControllerData(AngleHelper.AngleFromDirection(direction), 0.5f);
                    }
                }
                else
                {
                    // Movement is set before the index advances, so for this tick the creep keeps
                    // heading toward the node it just reached.
                    Unit.MovementData = new ControllerData(AngleHelper.AngleFromDirection(direction), 1.0f);

                    // Set last node flag
                    if (currentNodeId == walkPath.Length)
                    {
                        reachedLastNode = true;
                    }

                    currentNodeId++;
                }
            }
            else
            {
                Unit.MovementData = new ControllerData(AngleHelper.AngleFromDirection(direction), 1.0f);
            }
        }

        public override void OnExit()
        {}
    }
}
