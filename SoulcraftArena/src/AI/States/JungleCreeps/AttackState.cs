/*
 * Runs a jungle creep's attack. An inactive player target is swapped for that player's active
 * unit. The creep returns home when the target is gone, inactive, stealthed or dead, or when it
 * has strayed beyond the spawner's aggro reset range. Otherwise it fires the next picked skill,
 * and it falls back to the previous state when no skill is picked or the target is outside the
 * skill's aim range.
 */
using System;
using Delta.Utilities.Datatypes;
using Delta.Engine;
using SoulcraftArena.AI.States.Enemies;
using SoulcraftArena.Controller;
using SoulcraftArena.Entities.Units;
using SoulcraftArena.Entities.Units.Enemies.JungleCreeps;
using SoulcraftArena.Entities.Units.Player;
using SoulcraftArena.Helpers;
using SoulcraftArena.Skills;

namespace SoulcraftArena.AI.States.JungleCreeps
{
	public class AttackState : BaseEnemyState
	{
		private float distanceToTargetUnit;

		private bool firstRun;

		public override void OnEntry()
		{
			firstRun = true;
		}

		public override void OnUpdate()
		{
			BaseJungleCreep jungleCreep = Unit as BaseJungleCreep;

			if (jungleCreep.TargetUnit != null && !jungleCreep.TargetUnit.IsActive && jungleCreep.TargetUnit is BasePlayer)
			{
				jungleCreep.TargetUnit = (jungleCreep.TargetUnit as BasePlayer).ActivePlayerUnit;
			}

			if (Unit.TargetUnit == null || !Unit.TargetUnit.IsActive || Unit.TargetUnit.StatProperties.HasBuff(BuffType.Stealth))
			{
				StateMachine.State = (int)JungleCreepState.Returning;
				return;
			}

			// firstRun makes the first update fill the cached distance before the aim range test
			// reads it.
			if (Time.CheckEvery(0.1f) ||  firstRun)
			{
				distanceToTargetUnit = Vector.Distance(Unit.Position, Unit.TargetUnit.Position);

				firstRun = false;
			}
			
			SkillSystem ss = Unit.SkillSystem;
			if (ss.IsInAnyAttack)
			{
				// Whether or not a skill is selected, both paths turn the creep toward the target
				// at a 0.01 speed factor while an attack is under way.
				if (ss.SelectedSkill == null)
				{
					Vector direction = Unit.TargetUnit.Position - Unit.Position;
					Unit.MovementData = new ControllerData(AngleHelper.AngleFromDirection(direction), 0.01f);
					return;
				}

				Vector direction2 = Unit.TargetUnit.Position - Unit.Position;
				Unit.MovementData = new ControllerData(AngleHelper.AngleFromDirection(direction2), 0.01f);
				return;
			}

			float searchRange = 0.0f;
			Unit.PickNextSkill(1.0f, out searchRange);

			var nextSkill = Unit.NextSkill;
			if (nextSkill != null && !nextSkill.IsActive && nextSkill.CanActivate)
			{
				Unit.SkillSystem.Skills[(int)nextSkill.Type].Activate(false, Unit.Direction);
			}

			if (nextSkill == null)
			{
				StateMachine.State = StateMachine.LastState;
				return;
			}

			if (distanceToTargetUnit > nextSkill.MainSkillActionContainer.GetInputValue(Skills.InputValueType.AimRange))
			{
				StateMachine.State = StateMachine.LastState;
				return;
			}

			// This check only runs when a spawner exists, and the target is cleared before the
			// creep heads home.
			if (jungleCreep.JungleCreepSpawner != null && Vector.Distance(jungleCreep.Position, jungleCreep.HomePosition) > jungleCreep.JungleCreepSpawner.AggroResetRange)
			{
				jungleCreep.TargetUnit = null;
				StateMachine.State = (int)JungleCreepState.Returning;
				return;
			}

			if (Unit.TargetUnit.IsDead)
			{
				StateMachine.State = (int)JungleCreepState.Returning;
			}
		}

		public override void OnExit()
		{
			Unit.MovementData = ControllerData.Zero;
		}
	}
}
