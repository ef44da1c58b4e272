/*
 * Marks each unit it is applied to as in combat by setting IsInCombat to true.
 */
using Delta.Utilities.Xml;
using SoulcraftArena.Entities.Units;
using SoulcraftArenaServerDatatypes;

namespace SoulcraftArena.Components
{
	public class InCombatApply : BaseTargetApply
	{
		public override void Apply (BaseUnit unit)
		{
			unit.IsInCombat = true;
		}
	}
}
