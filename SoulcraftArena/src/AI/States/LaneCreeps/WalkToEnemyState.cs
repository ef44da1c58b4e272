/*
 * Runs a lane creep's chase of its target unit. OnEntry sets the timer so the first OnUpdate plans
 * at once. Each tick, OnUpdate first checks that the target is still valid and sends the creep
 * back to WalkOnLane if it is not. Only on a planning tick does it choose between attacking,
 * giving up, moving back toward the lane waypoints, chasing along a pathfinder path, or standing
 * still. Between planning ticks the creep keeps the MovementData from the last plan.
 */
using Delta.Engine;
using Delta.Rendering.Basics.Drawing;
using Delta.Utilities.Datatypes;
using SoulcraftArena.AI.States.Enemies;
using SoulcraftArena.Components;
using SoulcraftArena.Controller;
using SoulcraftArena.Engine;
using SoulcraftArena.Engine.Pathfinding;
using SoulcraftArena.Entities.Units;
using SoulcraftArena.Entities.Units.Enemies.LaneCreeps;
using SoulcraftArena.Entities.Units.Player;
using SoulcraftArena.Helpers;

namespace SoulcraftArena.AI.States.LaneCreeps
{
    /// <summary>
    /// Chases the target unit, re-planning at most every 0.9 seconds. It switches to Attack once in
    /// range, and gives up beyond 9 units or when pulled more than MaxDistanceToLane from the lane.
    /// </summary>
    public class WalkToEnemyState : BaseEnemyState
    {
        private const float UpdateInterval = 0.9f;
        private const float DefaultExcessRange = 0.2f;
        public const float MaxDistanceToLane = 8f;

        /// <summary>
        /// Replaced by a new pathfinder result on every chase plan. It is not cleared on entry or
        /// exit.
        /// </summary>
        protected PathNode[] walkPath;
        protected int currentNodeId;
        protected bool reachedLastNode;
        /// <summary>
        /// Set to the target unit's position on each plan, then to the chosen node or the unit. It
        /// feeds only the debug outline.
        /// </summary>
        private Vector target;

        private bool firstRun;
        private float attackRange;
        private float elapsedSinceUpdate;

        /// <summary>
        /// Null when the unit is not a lane creep, in which case every update leaves at once.
        /// </summary>
        private BaseLaneCreep unitAsLaneCreep;

        protected Pathfinder pathfinder
        {
            get
            {
                return Unit.ParentLevel.Pathfinder;
            }
        }

        /// <summary>
        /// Clamps to the final node. Example: with three nodes and currentNodeId 2 it returns
        /// walkPath[2].
        /// </summary>
        protected PathNode nextNode
        {
            get
            {
                if (currentNodeId + 1 < walkPath.Length)
                {
                    return walkPath[currentNodeId + 1];
                }
                else
                {
                    return walkPath[walkPath.Length - 1];
                }
            }
        }

        public override void OnEntry()
        {
            firstRun = true;
            unitAsLaneCreep = Unit as BaseLaneCreep;
            // Starting the timer at the interval makes the first tick plan at once; firstRun
            // forces the same.
            elapsedSinceUpdate = UpdateInterval;
        }

        public override void OnUpdate()
        {
            if(Setup.RenderDebug)
            {
                Box.DrawOutline(target - Vector.Half, target + Vector.Half, Color.Orange);
            }

            // Every early exit below goes to WalkOnLane. These checks leave TargetUnit set.
            if (unitAsLaneCreep == null || Unit.TargetUnit == null || Unit.TargetUnit.IsDead)
            {
                StateMachine.State = (int)EnemyApproachStates.WalkOnLane;
                return;
            }

            BasePlayer player = Unit.TargetUnit as BasePlayer;
            if (player != null)
            {
                // An inactive player is swapped for its alternative when that one is active.
                // Otherwise the chase ends.
                if(!player.IsActive)
                {
                    if (player.AlternativePlayer.IsActive)
                    {
                        Unit.TargetUnit = player.AlternativePlayer;
                    }
                    else
                    {
                        StateMachine.State = (int)EnemyApproachStates.WalkOnLane;
                        return;
                    }
                }

                // The player must still be in the unit's short-term memory, or the creep stops
                // chasing.
                if(!Unit.ShortTermMemory.ContainsObject<BasePlayer>(2, player))
                {
                    StateMachine.State = (int)EnemyApproachStates.WalkOnLane;
                    return;
                }
            }

            // A stealthed target can be chased only while it is also revealed.
            if (Unit.TargetUnit.StatProperties.HasBuff(BuffType.Stealth) &&
                !Unit.TargetUnit.StatProperties.HasBuff(BuffType.Revealed))
            {
                StateMachine.State = (int)EnemyApproachStates.WalkOnLane;
                return;
            }

            // Until the next plan, the creep keeps moving with the heading and speed set by the
            // last plan.
            elapsedSinceUpdate += Time.TickDelta;

            if (elapsedSinceUpdate > UpdateInterval || firstRun)
            {
                firstRun = false;

                target = Unit.TargetUnit.Position;
                // Height is dropped so that slopes do not change range checks.
                Vector noHeightUnitPosition = new Vector(Unit.Position.X, Unit.Position.Y, 0);
                Vector noHeightTargetUnitPosition = new Vector(Unit.TargetUnit.Position.X, Unit.TargetUnit.Position.Y, 0);
                float distanceToTargetUnit = Vector.Distance(noHeightUnitPosition, noHeightTargetUnitPosition);

                attackRange = 0f;
                Vector moveDirection = target - Unit.Position;
                moveDirection.Z = 0;

                // The creep only attacks inside the skill range minus a margin. Example: range 3
                // requires distance 2.8 or less; range 0.1 has margin 0.1, so it requires distance
                // 0.
                if (Unit.PickNextSkill(1, out attackRange) && !Unit.NextSkill.IsActive && Unit.NextSkill.CanActivate &&
                    distanceToTargetUnit <= attackRange - GetDesiredExcessRange(attackRange))
                {
                    StateMachine.State = (int)EnemyApproachStates.Attack;
                    return;
                }
                else if (distanceToTargetUnit > 9f)
                {
                    // This clears TargetUnit, unlike the validity checks above.
                    Unit.TargetUnit = null;
                    StateMachine.State = (int)EnemyApproachStates.WalkOnLane;
                    return;
                }

                float distanceToLane = unitAsLaneCreep.DistanceToLane;

                if (distanceToLane > MaxDistanceToLane)
                {
                    // When the next waypoint's lane lies closer, the creep advances its waypoint
                    // and keeps chasing rather than giving up.
                    if(unitAsLaneCreep.DistanceToLaneOfNextWayPoint < distanceToLane && unitAsLaneCreep.TargetWayPoint != null)
                    {
                        // The waypoint moves forward and the tick ends without a new path or
                        // heading.
                        unitAsLaneCreep.LastTargetPoint = unitAsLaneCreep.TargetWayPoint.Position;
                        unitAsLaneCreep.TargetWayPoint = unitAsLaneCreep.TargetWayPoint.NextWayPoint;
                        return;
                    }

                    unitAsLaneCreep.TargetUnit = null;
                    // The nearest lane point is stored so that WalkOnLane can resume from it.
                    unitAsLaneCreep.LastPositionOnLane = unitAsLaneCreep.NearestVectorOnLane;
                    StateMachine.State = (int)EnemyApproachStates.WalkOnLane;
                    return;
                }
                else if (distanceToTargetUnit > (attackRange - GetDesiredExcessRange(attackRange)) && attackRange != 0f)
                {
                    walkPath = pathfinder.Find(Unit.Position, Unit.TargetUnit.Position);
                    currentNodeId = 0;
                    // Subtracting the interval instead of zeroing it keeps leftover time, so
                    // re-plans stay near a 0.9 second rhythm.
                    elapsedSinceUpdate -= UpdateInterval;
                    reachedLastNode = false;

                    Vector noHeightTarget = new Vector(target.X, target.Y, 0);
                    float subDistance = Vector.Distance(noHeightUnitPosition, noHeightTarget);

                    // reachedLastNode was just cleared and target is the unit's position, so this
                    // compares the distance to the target against the next node's ReachDistance.
                    // When the creep is inside that distance, the node index advances.
                    if (attackRange <= 0 || subDistance <= (reachedLastNode ? attackRange : nextNode.ReachDistance))
                    {
                        if (reachedLastNode)
                        {
                            Unit.MovementData = ControllerData.Zero;
                            StateMachine.State = (int)EnemyApproachStates.WalkOnLane;
                            unitAsLaneCreep.LastPositionOnLane = unitAsLaneCreep.NearestVectorOnLane;
                            return;
                        }

                        // Both arms head straight at the target unit at full speed. The path only
                        // chooses what target holds.
                        Unit.MovementData = new ControllerData
                            (AngleHelper.AngleFromDirection(moveDirection), 1);

                        if (currentNodeId == walkPath.Length)
                        {
                            reachedLastNode = true;
                        }
                        currentNodeId++;
                    }
                    else
                    {
                        Unit.MovementData = new ControllerData
                            (AngleHelper.AngleFromDirection(moveDirection), 1);
                    }

                    // This reads the node after any advance made just above.
                    Vector newTarget = new Vector(nextNode.Position.X, nextNode.Position.Y, 0);
                    float distanceToNextTarget = Vector.Distance(noHeightUnitPosition, newTarget);

                    // If the target is nearer than the next path node, the creep heads straight
                    // for the target.
                    if (reachedLastNode || distanceToTargetUnit <= distanceToNextTarget)
                    {
                        target = Unit.TargetUnit.Position;
                        reachedLastNode = true;
                    }
                    else
                    {
                        target = nextNode.Position;
                    }
                }
                else
                {
                    // The creep is in reach, but no attack could start, or the range is 0. It
                    // faces the target with speed 0, and the next tick plans again because the
                    // timer was not reduced.
                    Unit.MovementData = new ControllerData
                            (AngleHelper.AngleFromDirection(moveDirection), 0);
                }
            }
        }

        /// <summary>
        /// OnEntry resets only firstRun, the timer and the cast. The path, node index and
        /// MovementData stay as they were.
        /// </summary>
        public override void OnExit()
        {
        }

        /// <summary>
        /// The margin is 0.2, capped at the skill range so range minus margin is never negative.
        /// </summary>
        private float GetDesiredExcessRange(float skillRange)
        {
            // Example: range 0.15 yields margin 0.15, so the creep attacks only at distance 0.
            if(skillRange > DefaultExcessRange)
            {
                return DefaultExcessRange;
            }

            return skillRange;
        }
    }
}
