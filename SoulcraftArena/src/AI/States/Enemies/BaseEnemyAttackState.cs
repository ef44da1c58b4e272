/*
 * Drives an enemy while it is attacking. Each tick it drops to state 0 if the target is missing or
 * inactive, and steers while an attack is in progress. Otherwise it picks and fires the next
 * skill, then returns to the previous state when no skill is usable or the target is beyond that
 * skill's aim range. The target distance is cached in a field and refreshed on a 0.1 second check.
 */
using System;
using Delta.Utilities.Datatypes;
using Delta.Engine;
using SoulcraftArena.Controller;
using SoulcraftArena.Entities.Units.Enemies;
using SoulcraftArena.Entities.Units.Player;
using SoulcraftArena.Helpers;
using SoulcraftArena.Skills;

namespace SoulcraftArena.AI.States.Enemies
{
	public class BaseEnemyAttackState : BaseEnemyState
	{
		private float distanceToTargetUnit;

		private ControllerData storedAttackData;
		
		public override void OnEntry()
		{

		}

		public override void OnUpdate()
		{
			if (Unit.TargetUnit == null || !Unit.TargetUnit.IsActive)
			{
				StateMachine.State = 0;
				return;
			}

			// Between these checks, the range test below reuses the last cached distance.
			if (Time.CheckEvery(0.1f))
			{
				distanceToTargetUnit = Vector.Distance(Unit.Position, Unit.TargetUnit.Position);
			}
			
			SkillSystem ss = Unit.SkillSystem;
			if (ss.IsInAnyAttack)
			{
				if (ss.SelectedSkill == null)
				{
					Vector direction = Unit.TargetUnit.Position - Unit.Position;
					Unit.MovementData = new ControllerData(AngleHelper.AngleFromDirection(direction), 1.0f);
					return;
				}

				// With a skill selected, the unit keeps its own facing rather than turning toward
				// the target. The speed falls back to 1.0 when there is no stored attack data.
				Unit.MovementData = new ControllerData(AngleHelper.AngleFromDirection(Unit.Direction), storedAttackData != null ? storedAttackData.SpeedFactor : 1.0f);

				return;
			}

			float searchRange = 0.0f;
			Unit.PickNextSkill(1.0f, out searchRange);

			var nextSkill = Unit.NextSkill;
			if (nextSkill != null && !nextSkill.IsActive && nextSkill.CanActivate)
			{
				Unit.SkillSystem.Skills[(int)nextSkill.Type].Activate(false, Unit.Direction);
			}

			if (nextSkill == null || !nextSkill.CanActivate || distanceToTargetUnit > nextSkill.MainSkillActionContainer.GetInputValue(InputValueType.AimRange))
			{
				StateMachine.State = StateMachine.LastState;
				return;
			}

			if (Unit.TargetUnit.IsDead)
			{
				StateMachine.State = 0;
			}
		}

		public override void OnExit()
		{
			Unit.MovementData = ControllerData.Zero;
		}
	}
}
