/*
 * Moves a lane creep along its chain of waypoints and switches to state 1 when an enemy unit is in
 * reach. The target search runs every 0.9 seconds, but only while the creep is within 6 units of
 * its lane; it scans entities within 8 units and keeps the nearest eligible one. Without a target,
 * the creep follows a pathfinder route rebuilt every 0.9 seconds. The route leads to the next
 * waypoint, or back to the last position on the lane when the creep is more than 12 units off it.
 * Reaching a waypoint advances to the next one.
 */
using System;
using Delta.Rendering.Basics.Drawing;
using Delta.Utilities.Datatypes;
using Delta.Engine;
using SoulcraftArena.Controller;
using SoulcraftArena.Entities;
using SoulcraftArena.Entities.Units;
using SoulcraftArena.Entities.Units.Enemies.LaneCreeps;
using SoulcraftArena.Entities.Units.Player;
using SoulcraftArena.Helpers;
using SoulcraftArena.Engine.Pathfinding;
using SoulcraftArena.AI.States.Enemies;

namespace SoulcraftArena.AI.States.LaneCreeps
{
	public class WalkOnLaneState : BaseEnemyState
	{
		protected const float RefreshPathTime = 0.9f;
		protected const float RefreshTargetTime = 0.9f;
		protected const float MaxDistanceToLane = 12.0f;
		protected const float MaxTargetRange = 8.0f;

		protected PathNode[] walkPath;
		protected int currentNodeId;
		protected bool reachedLastNode = false;

		private Vector target;

		private bool firstRun;
		private float refreshPathTimer;
		private float refreshTargetTimer;

	    protected Pathfinder pathfinder
	    {
	        get { return Unit.ParentLevel.Pathfinder; }
	    }

	    protected PathNode nextNode
	    {
	        get { return currentNodeId + 1 < walkPath.Length ? walkPath[currentNodeId + 1] : walkPath[walkPath.Length - 1]; }
	    }

		public override void OnEntry()
		{
			firstRun = true;
			refreshPathTimer = RefreshPathTime;
			refreshTargetTimer = RefreshTargetTime;
		}

		public override void OnUpdate()
		{
			BaseLaneCreep laneCreep = Unit as BaseLaneCreep;

			bool foundTarget = false;

			refreshTargetTimer += Time.TickDelta;

			// The timer is reduced only when the search runs. While the creep is 6 or more units
			// off the lane the timer stays past due, so the search fires on the first tick back
			// inside.
			if (refreshTargetTimer > RefreshTargetTime || firstRun)
			{
				if (laneCreep.DistanceToLane < 6.0f)
				{
					float nearestDistance = float.MaxValue;

					laneCreep.ParentLevel.ForEachEntity2D(delegate(BaseEntity entity)
					{
                        BaseUnit baseUnit = entity as BaseUnit;
						// Only live, active units of another team are candidates, and units on
						// Neutral or Enemy1 are skipped.
						if (baseUnit != null && !baseUnit.IsDead && baseUnit.IsActive && baseUnit.Team != laneCreep.Team && baseUnit.Team != UnitTeam.Neutral && baseUnit.Team != UnitTeam.Enemy1)
						{
							BasePlayer basePlayer = baseUnit as BasePlayer;
							if (basePlayer != null)
							{
								// Players are skipped when stealthed without being revealed, or
								// when this unit's short-term memory slot 2 does not hold them.
								if (basePlayer.StatProperties.HasBuff(BuffType.Stealth) &&  !basePlayer.StatProperties.HasBuff(BuffType.Revealed))
								{
									return true;
								}

								if (!Unit.ShortTermMemory.ContainsObject<BasePlayer>(2, basePlayer))
								{
									return true;
								}
							}

							float distance = Vector.Distance(baseUnit.Position, laneCreep.Position);
							// Each closer candidate overwrites TargetUnit, so after the scan it
							// holds the nearest one found.
							if (distance < nearestDistance)
							{
								nearestDistance = distance;

								laneCreep.TargetUnit = baseUnit;
								foundTarget = true;
							}
						}

						return true;
					}, laneCreep.Position, MaxTargetRange);

					refreshTargetTimer -= RefreshTargetTime;
				}
			}

			if (foundTarget)
			{
				StateMachine.State = 1;
			}
			else
			{
			    // A null waypoint, as when the last one has been passed, stops the creep.
			    if (laneCreep.TargetWayPoint == null)
			    {
			        Unit.MovementData = ControllerData.Zero;
                    return;
			    }

				refreshPathTimer += Time.TickDelta;
				if (refreshPathTimer > RefreshPathTime || firstRun)
				{
					if (laneCreep.DistanceToLane > MaxDistanceToLane)
					{
						walkPath = pathfinder.Find(Unit.Position, laneCreep.LastPositionOnLane);
						target = laneCreep.LastPositionOnLane;
					}
					else
					{
						walkPath = pathfinder.Find(Unit.Position, laneCreep.TargetWayPoint.Position);
						target = laneCreep.TargetWayPoint.Position;
					}

					currentNodeId = 0;
					refreshPathTimer -= RefreshPathTime;
					reachedLastNode = false;

					firstRun = false;
				}

				Vector currentPosition = new Vector(Unit.Position.X, Unit.Position.Y, 0.0f);
				
				if (reachedLastNode)
				{
					target = laneCreep.TargetWayPoint.Position;
					reachedLastNode = true;
				}
				else
				{
					target = nextNode.Position;
				}

				Vector direction = target - Unit.Position;
				direction.Z = 0.0f;

				Vector nextNodePosition = new Vector(target.X, target.Y, 0.0f);
				float distanceToNextNode = Vector.Distance(currentPosition, nextNodePosition);

				if (Setup.RenderDebug)
				{
					Box.DrawOutline(target - Vector.Half, target + Vector.Half, Color.Orange);
				}

				// Within reach distance no new MovementData is written, so the previous tick's
				// movement stays in effect.
				if (distanceToNextNode <= nextNode.ReachDistance)
				{
					// Reached last node
					if (reachedLastNode)
					{
						// Recording the waypoint before advancing leaves LastTargetPoint on the
						// waypoint just reached.
						laneCreep.LastTargetPoint = laneCreep.TargetWayPoint.Position;
						laneCreep.TargetWayPoint = laneCreep.TargetWayPoint.NextWayPoint;
					}
					else
					{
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
		}

		public override void OnExit()
		{}
	}
}
