/*
 * Moves a tower along a pathfinder route to its target spawn point while it keeps firing its first
 * skill. Movement has two phases: it follows path nodes until the last one is passed, then walks
 * straight to the spawn point and snaps onto it when the next step would overshoot.
 * UpdateTargetUnit runs at the start of every update and sets a short-lived flag that halts
 * movement while opposing units or towers are near. Once a spawn point is reached, Nexus towers
 * move on to their next slot while other towers settle, and the state switches to Static when no
 * target spawn point remains.
 */
using System;
using Delta.Utilities.Datatypes;
using SoulcraftArena.AttributeModifiers;
using SoulcraftArena.AI.States.Enemies;
using SoulcraftArena.Components;
using SoulcraftArena.Controller;
using SoulcraftArena.Engine;
using SoulcraftArena.Engine.Pathfinding;
using SoulcraftArena.Entities.Units;
using SoulcraftArena.Entities.Units.Enemies;
using SoulcraftArena.Entities.Units.Enemies.Towers;
using SoulcraftArena.Entities.Units.Player;
using SoulcraftArena.Helpers;
using SoulcraftArena.Entities;
using Delta.Engine;
using SoulcraftArena.Skills;

namespace SoulcraftArena.AI.States.Towers
{
    public class TowerWalkOnLaneState : BaseEnemyState
    {
        /// <summary>
        /// Route from the pathfinder; null means it must be recomputed, which happens in OnEntry
        /// and whenever a spawn point is reached.
        /// </summary>
        protected PathNode[] walkPath;
        /// <summary>
        /// Index of the node the tower last passed; it aims at the node after it (see nextNode).
        /// </summary>
        protected int currentNodeId;
        private Vector target;
        /// <summary>
        /// Set once the node walk is over; from then on the tower walks straight to the spawn point
        /// position.
        /// </summary>
        protected bool reachedLastNode;
        protected bool reachedTargetSpawnPoint;

        /// <summary>
        /// Created once and reused on later entries, then activated on entry and deactivated in
        /// OnExit, so the tower ignores collisions only while in this state.
        /// </summary>
        private StaticBuff stateAppliedBuff;

        /// <summary>
        /// Raised by UpdateTargetUnit and cleared once 0.25 seconds pass with no new detection;
        /// while raised, movement is set to zero.
        /// </summary>
        private bool isAttackingOrTowerInRange;
        private float attackTimer;

        protected Pathfinder pathfinder
        {
            get
            {
                return Unit.ParentLevel.Pathfinder;
            }
        }

        /// <summary>
        /// Points at the node after currentNodeId, clamped to the last element. With 3 nodes, ids
        /// 0, 1, 2 and 3 give nodes 1, 2, 2 and 2.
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
            walkPath = null;
            reachedTargetSpawnPoint = false;
            isAttackingOrTowerInRange = false;
            attackTimer = 0;

            if (stateAppliedBuff == null)
            {
                stateAppliedBuff = new StaticBuff
                {
                    Type = BuffType.IgnoreCollision,
                    Duration = 0,
                };
            }
            // Activated on every entry, including when the buff object already existed from an
            // earlier entry.
            stateAppliedBuff.Activate(Unit);
        }

        public override void OnUpdate()
        {
            BaseTower unit = Unit as BaseTower;

            UpdateTargetUnit();

            if (isAttackingOrTowerInRange)
            {
                // Each new detection resets the timer to 0, so the flag only drops 0.25 seconds
                // after the last detection.
                attackTimer += Time.TickDelta;

                if (attackTimer > 0.25f)
                {
                    isAttackingOrTowerInRange = false;
                }
            }

            if (unit.SkillSystem.IsSkillReady(SkillSlotType.First))
            {
                unit.SkillSystem.Skills[0].Activate(false, Vector.Zero);
            }

            // Path is computed lazily on the first update with a target, and again after each
            // spawn point is reached; movement is stopped for that tick.
            if (walkPath == null && unit.TargetSpawnPointEntity != null)
            {
                walkPath = pathfinder.Find(Unit.Position, unit.TargetSpawnPointEntity.Position);
                currentNodeId = 0;
                reachedLastNode = false;
                reachedTargetSpawnPoint = false;
                Unit.MovementData = ControllerData.Zero;
            }
            // Cleared every update, so this state never hands a target to other logic.
            unit.TargetUnit = null;
            Vector noHeightUnitPosition = new Vector(Unit.Position.X, Unit.Position.Y, 0);

            if (reachedLastNode)
            {
                if (reachedTargetSpawnPoint)//outer spawnpoints: reached new spawn point
                {
                    walkPath = null;
                    unit.CurrentSpawnPointEntity = unit.TargetSpawnPointEntity;

                    // Nexus towers try to advance to their next slot; if that fails, or for any
                    // other tower, the target is cleared and the tower ends up Static.
                    if (unit is AngelNexusTower || unit is DaemonNexusTower)
                    {
                        if (!(unit as Tower).MoveOnToNextSlot())
                        {
                            unit.TargetSpawnPointEntity = null;
                        }
                    }
                    //else reached inner spawn point
                    else
                    {
                        unit.TargetSpawnPointEntity = null;
                    }

                    if (unit.TargetSpawnPointEntity == null)
                    {
                        StateMachine.State = (int)TowerStates.Static;
                        return;
                    }
                    // A new target spawn point remains; walkPath is already null, so the next
                    // update finds a fresh path.
                    reachedTargetSpawnPoint = false;
                }
                else if (unit.TargetSpawnPointEntity != null)//inner spawn point(s)
                {
                    target = unit.TargetSpawnPointEntity.Position;
                    Vector moveDirection = target - Unit.Position;
                    moveDirection.Z = 0;

                    Vector noHeightTarget = new Vector(target.X, target.Y, 0);
                    float distance = Vector.Distance(noHeightUnitPosition, noHeightTarget);

                    // Steps by the MovementSpeed stat and checks whether that step would pass the
                    // target. For example, with speed 5 and the target 3 units ahead, the step
                    // lands 2 units past it, the direction to the target flips and the dot product
                    // is -1, so the tower is teleported onto the spawn point.
                    if (!isAttackingOrTowerInRange)
                    {
                        Vector normalizedDirection = Vector.Normalize(moveDirection);
                        float totalDisplacement = Unit.StatProperties.GetStat(StatType.MovementSpeed);
                        Vector newUnitPosition = Unit.Position + normalizedDirection * totalDisplacement;
                        newUnitPosition.Z = 0;
                        Vector movementDirection = noHeightTarget - newUnitPosition;
                        movementDirection.Z = 0;
                        movementDirection.Normalize();

                        if (Vector.Dot(movementDirection, normalizedDirection) < 0.0f)
                        {
                            //mount it on the spawnpoint
                            Unit.MovementData = ControllerData.Zero;
                            Unit.Teleport(target, true);
                            reachedTargetSpawnPoint = true;
                        }
                        else
                        {
                            //move normally, no mounting
                            Unit.MovementData = new ControllerData
                                (AngleHelper.AngleFromDirection(moveDirection), 1);
                        }
                    }
                    else
                    {
                        Unit.MovementData = ControllerData.Zero;
                    }
                }
            }
            else
            {
                target = nextNode.Position;
                Vector moveDirection = target - Unit.Position;
                moveDirection.Z = 0;

                Vector noHeightTarget = new Vector(target.X, target.Y, 0);
                float distance = Vector.Distance(noHeightUnitPosition, noHeightTarget);

                // Within the node's reach distance the index simply advances and movement data is
                // left as it was this update. reachedLastNode is set only when the index is
                // already past the end, so with 3 nodes it goes 0→1→2→3 and becomes true on the
                // next reach, at index 3.
                if (distance <= nextNode.ReachDistance)
                {
                    if (reachedLastNode)
                    {
                        return;
                    }
                    if (currentNodeId >= walkPath.Length)
                    {
                        reachedLastNode = true;
                    }
                    currentNodeId++;
                }
                else
                {
                    if (!isAttackingOrTowerInRange)
                    {
                        Unit.MovementData = new ControllerData
                            (AngleHelper.AngleFromDirection(moveDirection), 1);
                    }
                    else
                    {
                        Unit.MovementData = ControllerData.Zero;
                    }
                }
            }
        }

        /// <summary>
        /// Scans entities within the first skill's AimRange of the tower, looking at living units
        /// of an opposing organized faction. The callback returns false right after it sets the
        /// flag and true otherwise.
        /// </summary>
        private void UpdateTargetUnit()
        {
            Tower towerUnit = Unit as Tower;
            Unit.ParentLevel.ForEachEntity2D((BaseEntity entity) =>
            {
                BaseUnit baseUnit = entity as BaseUnit;

                if (baseUnit != null && !baseUnit.IsDead && baseUnit.IsOpposingOrganizedFaction(Unit.Team))
                {
                    Tower tower = baseUnit as Tower;

                    if (tower != null)
                    {
                        // A tower from another team raises the flag anywhere within the scan
                        // radius, with no closer distance check.
                        if(tower.Team != Unit.Team)
                        {
                            isAttackingOrTowerInRange = true;
                            attackTimer = 0;
                            return false;
                        }
                        else if (tower.IsWeakened)
                        {
                            // A weakened same-team tower with a higher OrderId is killed once it
                            // is inside 0.273 of AimRange, for example within 273 when AimRange is
                            // 1000.
                            if (towerUnit != null && tower.OrderId > towerUnit.OrderId)
                            {
                                if (Vector.Distance(tower.Position, Unit.Position) < Unit.SkillSystem.Skills[0].MainSkillActionContainer.GetInputValue(InputValueType.AimRange) * 0.273f)
                                {
                                    tower.OnDeath(null, default(SoulcraftArena.Engine.Damage), false);
                                }
                            }
                        }
                    }
                    else if (Vector.Distance(baseUnit.Position, Unit.Position) < Unit.SkillSystem.Skills[0].MainSkillActionContainer.GetInputValue(InputValueType.AimRange) * 0.273f)
                    {
                        isAttackingOrTowerInRange = true;
                        attackTimer = 0;
                        return false;
                    }
                }

                return true;
            }, Unit.Position, Unit.SkillSystem.Skills[0].MainSkillActionContainer.GetInputValue(InputValueType.AimRange));
        }

        public override void OnExit()
        {
            // Pairs with the Activate call in OnEntry.
            stateAppliedBuff.Deactivate();
        }
    }
}
