/*
 * Holds an enemy in place with its idle animation until it has a target. It then chooses state 2
 * when the target is inside the search range of the picked skill, and state 1 otherwise.
 */
using Delta.Utilities.Datatypes;
using Delta.Engine;
using SoulcraftArena.Controller;
using SoulcraftArena.Entities.Units.Enemies;
using SoulcraftArena.Entities.Units.Player;
using SoulcraftArena.Helpers;
using SoulcraftArena.Skills;

namespace SoulcraftArena.AI.States.Enemies
{
	public class BaseEnemyIdleState : BaseEnemyState
	{
		bool firstRun;

		public override void OnEntry()
		{
			if (Unit != null)
			{
				Unit.MovementData = ControllerData.Zero;
			}

			// Forces the range decision on the first update after entry instead of waiting for the
			// one second check.
			firstRun = true;
		}

		public override void OnUpdate()
		{
		    if (Unit.ActiveAnimationGroup != null && Unit.ActiveAnimationGroup.Name != "Idle")
		    {
                Unit.PlayAnimation("Idle");
		    }

            Unit.PickTarget();
			if (Unit.TargetUnit != null)
			{
				if (Time.CheckEvery(1.0f) || firstRun)
				{
					float distanceToTargetUnit = Vector.Distance(Unit.Position, Unit.TargetUnit.Position);
					float searchRange = 0.0f;
					Unit.PickNextSkill(0.8f, out searchRange);

					if (distanceToTargetUnit < searchRange)
					{
						StateMachine.State = 2;
					}
					else
					{
						StateMachine.State = 1;
					}

					if (firstRun)
					{
						firstRun = false;
					}
				}
			}
		}

		public override void OnExit()
		{}
	}
}
