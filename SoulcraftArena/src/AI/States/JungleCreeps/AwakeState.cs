/*
 * Chases a jungle creep's target along a pathfinder route. Each update re-resolves an inactive
 * player target to its active unit, and the creep returns home if the target is missing, inactive
 * or stealthed. Every 0.9 seconds, and on the first update, it checks its distance from home
 * against the spawner's aggro reset range and rebuilds the path. It switches to the attack state
 * as soon as PickNextSkill succeeds; otherwise it steers toward the next node, or straight at the
 * target once the target is closer than that node.
 */
using System;
using Delta.Utilities.Datatypes;
using Delta.Engine;
using SoulcraftArena.Controller;
using SoulcraftArena.Entities.Units.Enemies.JungleCreeps;
using SoulcraftArena.Entities.Units.Player;
using SoulcraftArena.Helpers;
using SoulcraftArena.Engine.Pathfinding;
using SoulcraftArena.AI.States.Enemies;
using Delta.Rendering.Basics.Drawing;
using SoulcraftArena.Entities.Units;

namespace SoulcraftArena.AI.States.JungleCreeps
{
    public class AwakeState : BaseEnemyState
    {
        private const float RefreshPathTime = 0.9f;
        private const float CheckTargetDistanceTime = 0.9f;
		public const float MaxDistanceToHomePosition = 5.0f;

        protected PathNode[] walkPath;
        protected int currentNodeId;
        protected bool reachedLastNode = false;

        private Vector target;

        private bool firstRun;
        protected float distanceToTarget;
        private float attackRange;
        private float refreshPathTimer;

        protected Pathfinder pathfinder
        {
            get { return Unit.ParentLevel.Pathfinder; }
        }

        protected PathNode nextNode
        {
            // Past the end of the path this returns the last node instead of indexing out of
            // range.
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

            if (jungleCreep.TargetUnit != null && !jungleCreep.TargetUnit.IsActive && jungleCreep.TargetUnit is BasePlayer)
            {
                jungleCreep.TargetUnit = (jungleCreep.TargetUnit as BasePlayer).ActivePlayerUnit;
            }

            if (jungleCreep.TargetUnit == null || !jungleCreep.TargetUnit.IsActive || jungleCreep.TargetUnit.StatProperties.HasBuff(BuffType.Stealth))
            {
                StateMachine.State = (int)JungleCreepState.Returning;
                return;
            }

            refreshPathTimer += Time.TickDelta;
            if (refreshPathTimer > RefreshPathTime || firstRun)
            {
				// The leash is checked only on refresh ticks, so a creep can move up to one period
				// past the reset range before turning back.
				if (jungleCreep.JungleCreepSpawner != null && Vector.Distance(jungleCreep.Position, jungleCreep.HomePosition) > jungleCreep.JungleCreepSpawner.AggroResetRange)
				{
					jungleCreep.TargetUnit = null;
					StateMachine.State = (int)JungleCreepState.Returning;
					return;
				}

                walkPath = pathfinder.Find(Unit.Position, jungleCreep.TargetUnit.Position);
                target = jungleCreep.TargetUnit.Position;
                currentNodeId = 0;
                refreshPathTimer -= RefreshPathTime;
                reachedLastNode = false;

                firstRun = false;
            }

            // Distances are measured in the XY plane; Z is dropped from every position.
            Vector creepPosition = new Vector(Unit.Position.X, Unit.Position.Y, 0.0f);
            Vector unitPosition = new Vector(Unit.TargetUnit.Position.X, Unit.TargetUnit.Position.Y, 0.0f);
            Vector nodePosition = new Vector(nextNode.Position.X, nextNode.Position.Y, 0.0f);
            float distanceToNode = Vector.Distance(creepPosition, nodePosition);
            float distanceToTargetUnit = Vector.Distance(creepPosition, unitPosition);
			
			attackRange = 0.0f;
			// Unlike the walk state, this skill check runs every tick with a 0.75 argument.
			// Success stops the creep and hands control to the attack state.
			if (Unit.PickNextSkill(0.75f, out attackRange))
			{
				StateMachine.State = (int) UnitAIStates.Attack;
				reachedLastNode = true;
				Unit.MovementData = ControllerData.Zero;
				return;
			}

            if (reachedLastNode || distanceToTargetUnit <= distanceToNode)
            {
                target = jungleCreep.TargetUnit.Position;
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

			// A zero or negative attackRange takes this branch regardless of distance. Before the
			// final leg, reaching a node advances the index while the creep keeps full speed. On
			// the final leg the creep keeps closing on the target at half speed.
			if (attackRange <= 0.0f || distanceToNextNode <= (reachedLastNode ? attackRange : nextNode.ReachDistance))
			{
				// Set last node flag
				if (!reachedLastNode)
				{
					if (currentNodeId == walkPath.Length)
					{
						reachedLastNode = true;
					}

					currentNodeId++;

					Unit.MovementData = new ControllerData(AngleHelper.AngleFromDirection(direction), 1.0f);
				}
				else
				{
					Unit.MovementData = new ControllerData(AngleHelper.AngleFromDirection(direction), 0.5f);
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
