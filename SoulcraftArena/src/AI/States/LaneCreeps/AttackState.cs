/*
 * Attack behaviour for a lane creep: each update it checks that the current target is still valid,
 * keeps facing it while an attack runs, and otherwise starts the next chosen skill toward it. Any
 * invalid target sends the state machine back to WalkOnLane, and failing to pick a skill returns
 * it to the previous state.
 */
using Delta.Engine;
using Delta.Utilities.Datatypes;
using SoulcraftArena.AI.States.Enemies;
using SoulcraftArena.Entities.Units.Enemies.LaneCreeps;
using SoulcraftArena.AI;
using SoulcraftArena.Skills;
using SoulcraftArena.Helpers;
using SoulcraftArena.Controller;
using SoulcraftArena.Entities.Units.Player;
using SoulcraftArena.Entities.Units;

namespace SoulcraftArena.AI.States.LaneCreeps
{
    public class AttackState : BaseEnemyState
    {
        public override void OnEntry()
        {

        }

        public override void OnUpdate()
        {
            // A missing or dead target ends the attack at once.
            if(Unit.TargetUnit == null || Unit.TargetUnit.IsDead)
            {
                StateMachine.State = (int)EnemyApproachStates.WalkOnLane;
                return;
            }

            BasePlayer player = Unit.TargetUnit as BasePlayer;
            if (player != null)
            {
                // An inactive player target is swapped for its alternative player when that one is
                // active; otherwise the creep gives up.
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

                // The memory check uses the originally targeted player, even when the target has
                // just been swapped to the alternative player.
                if(!Unit.ShortTermMemory.ContainsObject<BasePlayer>(2, player))
                {
                    StateMachine.State = (int)EnemyApproachStates.WalkOnLane;
                    return;
                }
            }

            // A stealthed target can still be attacked once it also carries the Revealed buff.
            if (Unit.TargetUnit.StatProperties.HasBuff(BuffType.Stealth) &&
                !Unit.TargetUnit.StatProperties.HasBuff(BuffType.Revealed))
            {
                StateMachine.State = (int)EnemyApproachStates.WalkOnLane;
                return;
            }

            // During an attack the creep only turns toward the target (speed 0), so it does not
            // walk off mid-attack.
            if (Unit.SkillSystem.IsInAnyAttack)
            {
                Unit.MovementData = new ControllerData
                    (AngleHelper.AngleFromDirection(Unit.TargetUnit.Position - Unit.Position),
                     0);
                return;
            }

            float attackRange;
            if (Unit.PickNextSkill(1, out attackRange))
            {
                // The skill is fired in the direction of the target, taken as the offset from the
                // creep to the target.
                Unit.SkillSystem.Skills[(int)Unit.NextSkill.Type].
                    Activate(false, Unit.TargetUnit.Position - Unit.Position);
            }
            else
            {
                // No usable skill: hand control back to whatever state was active before this one.
                StateMachine.State = StateMachine.LastState;
            }
        }

        public override void OnExit()
        {
        }
    }
}
