/*
 * Lane-walking state for creeps that, after the normal WalkOnLane update, scans allied players for
 * a player held first in their short-term memory. If such a player is closer than
 * WalkToEnemyState.MaxDistanceToLane, the creep targets it and switches to WalkToEnemy.
 */
using Delta.Engine;
using Delta.Utilities.Datatypes;
using SoulcraftArena.AI.States.LaneCreeps;

using SoulcraftArena.Entities.Units;
using SoulcraftArena.Entities.Units.Enemies.LaneCreeps;
using SoulcraftArena.Entities.Units.Player;

namespace SoulcraftArena.AI.States.LaneCreeps
{
    class LaneStatePreferAimPlayerAggressors : WalkOnLaneState
    {
        public override void OnUpdate()
        {
            // Base update runs first, so a match found below overrides any state or target it has
            // just set.
            base.OnUpdate();

            foreach (BasePlayer p in Program.RootScene.Players)
            {
                if (p.Team == Unit.Team)
                {
                    BasePlayer targetedPlayer = p.ShortTermMemory.ReflectFirstObject<BaseUnit>(0) as BasePlayer;
                    // Same distance limit as the approach state, so a creep that switches here is
                    // not bounced straight back for being too far away.
                    if (targetedPlayer != null && Vector.Distance(Unit.Position, targetedPlayer.Position) < WalkToEnemyState.MaxDistanceToLane)
                    {
                        Unit.TargetUnit = targetedPlayer;
                        StateMachine.State = (int)EnemyApproachStates.WalkToEnemy;
                    }
                }
            }
        }
    }
}
