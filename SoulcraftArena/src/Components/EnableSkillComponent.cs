/*
 * When activated, sets the current skill's Enabled flag to true, or does nothing if there is no
 * current skill. Ticking does nothing.
 */
using SoulcraftArena.Entities.Units;
using SoulcraftArena.Skills;
using Delta.Utilities.Xml;
using SoulcraftArenaServerDatatypes;
using SoulcraftArena.Multiplayer;

namespace SoulcraftArena.Components
{
	public class EnableSkillComponent : BaseComponent
	{
		public override void Activate ()
		{
			// Set the skill
			ActiveSkill skill = ComponentProperties.GetSkill (ComponentSkillType.CurrentSkill);
			if (skill != null)
			{
				skill.Enabled = true;
			}
		}
			
		public override void Tick ()
		{
		}
	}
}
