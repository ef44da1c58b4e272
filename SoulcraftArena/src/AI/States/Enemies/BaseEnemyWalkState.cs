/*
 * Walks an enemy toward its target along a pathfinder route and hands control to the attack state
 * once a skill can be picked. The route is rebuilt every 0.9 seconds of accumulated tick time, and
 * the skill check runs on its own 0.9 second timer; both also fire on the first update after
 * entry. Each tick the enemy steers toward the next path node, or straight at the target once the
 * target is nearer than that node. On reaching the target within attack range it stops and sets
 * state 0.
 */
using System;
using Delta.Rendering.Basics.Drawing;
using Delta.Utilities.Datatypes;
using Delta.Engine;
using SoulcraftArena.Controller;
using SoulcraftArena.Entities.Units;
using SoulcraftArena.Entities.Units.Enemies;
using SoulcraftArena.Entities.Units.Player;
using SoulcraftArena.Helpers;
using SoulcraftArena.Engine.Pathfinding;

namespace SoulcraftArena.AI.States.Enemies
{
	/// <summary>
	/// Default walk state for all enemies.
	/// Every enemy will use this state if nothing else is added.
	/// </summary>
	public class BaseEnemyWalkState : BaseEnemyState
	{
		private const float RefreshPathTime = 0.9f;
		private const float CheckPlayerDistanceTime = 0.9f;

		protected PathNode[] walkPath;
		protected int currentNodeId;
		protected bool reachedLastNode = false;

		private Vector target;

		private bool firstRun;
		protected float distanceToTarget = 0.0f;
		private float attackRange;
		protected UnitAIStates attackState;

		private float refreshPathTimer;
		private float checkForPlayerTimer;

	    protected Pathfinder pathfinder
	    {
	        get { return Unit.ParentLevel.Pathfinder; }
	    }

	    protected PathNode currentNode
	    {
	        get { return walkPath[currentNodeId]; }
	    }

	    protected PathNode nextNode
	    {
	        // Once the index passes the end, this clamps to the last node, so the final node is
	        // returned repeatedly.
	        get { return currentNodeId + 1 < walkPath.Length ? walkPath[currentNodeId + 1] : walkPath[walkPath.Length - 1]; }
	    }

		protected PathNode endNode
		{
			get { return walkPath[walkPath.Length - 1];}
		}

		public override void OnEntry()
		{
			firstRun = true;
			distanceToTarget = 0.0f;
			Unit.PickTarget();
			attackState = UnitAIStates.Attack;
	        // Starting both timers at their period makes the first update refresh them, and
	        // firstRun forces that as well.
	        refreshPathTimer = RefreshPathTime;
			checkForPlayerTimer = CheckPlayerDistanceTime;
		}

		public override void OnUpdate()
		{
		    BaseUnit target = Unit.TargetUnit;
			if (target == null || target.ParentLevel == null)
			{
				StateMachine.State = 0;
				return;
			}

		    refreshPathTimer += Time.TickDelta;
		    if (refreshPathTimer > RefreshPathTime || firstRun)
		    {
                walkPath = pathfinder.Find(Unit.Position, target.Position);
                
				currentNodeId = 0;
				// Subtracting instead of zeroing keeps the overshoot: a timer at 0.95 leaves 0.05
				// toward the next refresh.
				refreshPathTimer -= RefreshPathTime;
                this.target = target.Position;
				reachedLastNode = false;
		    }

			Vector currentPosition = new Vector(Unit.Position.X, Unit.Position.Y, 0.0f);
		    Vector targetPosition = new Vector(target.Position.X, target.Position.Y, 0.0f);
		    Vector nodePosition = new Vector(nextNode.Position.X, nextNode.Position.Y, 0.0f);
		    float distanceToNode = Vector.Distance(currentPosition, nodePosition);
			float distanceToTargetUnit = Vector.Distance(currentPosition, targetPosition);

			checkForPlayerTimer += Time.TickDelta;
			if ((!reachedLastNode && checkForPlayerTimer > CheckPlayerDistanceTime) || firstRun)
			{
				firstRun = false;
				checkForPlayerTimer -= CheckPlayerDistanceTime;

				distanceToTarget = Vector.Distance(currentPosition, targetPosition);

				attackRange = 0.0f;
				// PickNextSkill takes the 0.6 argument and fills attackRange through the out
				// parameter. On success the skill is fired if it is idle and usable, movement
				// stops, and control passes to attackState.
				if (Unit.PickNextSkill(0.6f, out attackRange))
				{
					if (!Unit.NextSkill.IsActive && Unit.NextSkill.CanActivate)
					{
						Unit.SkillSystem.Skills[(int)Unit.NextSkill.Type].Activate(false, Unit.Direction);
					}

					StateMachine.State = (int) attackState;
					reachedLastNode = true;
					Unit.MovementData = ControllerData.Zero;
					return;
				}
			}

			// Once the target is closer than the next node, the unit heads straight for the target
			// and keeps doing so until the path is rebuilt.
			if (reachedLastNode || distanceToTargetUnit <= distanceToNode)
			{
                this.target = target.Position;
		        reachedLastNode = true;
			}
			else
			{
				this.target = nextNode.Position;
			}

			Vector direction = this.target - Unit.Position;
			direction.Z = 0.0f;
			
			Vector nextNodePosition = new Vector(this.target.X, this.target.Y, 0.0f);
			float distanceToNextNode = Vector.Distance(currentPosition, nextNodePosition);

			if (Setup.RenderDebug)
			{
				Box.DrawOutline(this.target - Vector.Half, this.target + Vector.Half, Color.Orange);
			}

			// A zero or negative attackRange takes this branch without any distance test. On the
			// final leg the threshold is attackRange; before that it is the node's ReachDistance,
			// and crossing it moves the index to the next node.
			if (attackRange <= 0.0f || distanceToNextNode <= (reachedLastNode ? attackRange : nextNode.ReachDistance))
			{
				// Reached last node
				if (reachedLastNode)
				{
					Unit.MovementData = ControllerData.Zero;
					
					StateMachine.State = 0;
				}
				// Set last node flag
				else
				{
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
		{
			Unit.MovementData = ControllerData.Zero;
		}
	}
}
