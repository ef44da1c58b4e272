/*
 * Waits for a player to appear in short-term memory. A creep with a spawner reads the spawner's
 * memory and is held facing the spawner's direction at zero speed; a creep without one reads its
 * own memory. When the first remembered unit in slot 0 is a player, that unit becomes the target
 * and the state switches to 1.
 */
using Delta.Utilities.Datatypes;
using Delta.Engine;
using SoulcraftArena.Controller;
using SoulcraftArena.Entities.Units;
using SoulcraftArena.Entities.Units.Enemies.JungleCreeps;
using SoulcraftArena.Entities.Units.Player;
using SoulcraftArena.Helpers;
using SoulcraftArena.Engine.Pathfinding;
using SoulcraftArena.AI.States.Enemies;

namespace SoulcraftArena.AI.States.JungleCreeps
{
	public class IdleState : BaseEnemyState
	{
		public override void OnEntry()
		{}

		public override void OnUpdate()
		{
            BaseJungleCreep creep = Unit as BaseJungleCreep;
		    if (creep == null)
		    {
		        return;
		    }

		    BaseUnit unit;
		    if (creep.JungleCreepSpawner == null)
		    {
                unit = creep.ShortTermMemory.ReflectFirstObject<BaseUnit>(0);
		    }
		    else
		    {
                unit = creep.JungleCreepSpawner.ShortTermMemory.ReflectFirstObject<BaseUnit>(0);

				creep.MovementData = new ControllerData(AngleHelper.AngleFromDirection(creep.JungleCreepSpawner.Direction), 0.0f);
		    }
			
			if (unit is BasePlayer)
			{
				Unit.TargetUnit = unit;				
				StateMachine.State = 1;
			}
		}

		public override void OnExit()
		{}
	}
}
