/*
 * Lane-creep approach state that lets allied players redirect the creep: before the normal
 * WalkToEnemy update, each player on the creep's team is checked for a player held first in its
 * short-term memory. If such a player is closer to the creep than MaxDistanceToLane, the creep
 * retargets it.
 */
using Delta.Engine;
using Delta.Utilities.Datatypes;
using SoulcraftArena.AI.States.LaneCreeps;

using SoulcraftArena.Entities.Units;
using SoulcraftArena.Entities.Units.Enemies.LaneCreeps;
using SoulcraftArena.Entities.Units.Player;

namespace SoulcraftArena.AI.States.LaneCreeps
{
    class EnemyApproachPreferAimPlayerAggressor : WalkToEnemyState
    {
        public override void OnUpdate()
        {
            // When several allied players qualify, the last one in the list wins, because each
            // match overwrites TargetUnit.
            foreach (BasePlayer p in Program.RootScene.Players)
            {
                if (p.Team == Unit.Team)
                {
                    BasePlayer targetedPlayer = p.ShortTermMemory.ReflectFirstObject<BaseUnit>(0) as BasePlayer;
                    if (targetedPlayer != null && Vector.Distance(Unit.Position, targetedPlayer.Position) < WalkToEnemyState.MaxDistanceToLane)
                    {
                        Unit.TargetUnit = targetedPlayer;
                        StateMachine.State = (int)EnemyApproachStates.WalkToEnemy;
                    }
                }
            }
            // Runs after any retargeting, so the base logic already works on the new target.
            base.OnUpdate();
        }
    }
}
