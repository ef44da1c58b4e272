/*
 * Cancels the current skill when activated, first calling ResetInput if the skill's current action
 * was triggered by a Released input. With no current skill it does nothing, and Tick does nothing
 * as well.
 */
using Delta.Utilities.Xml;
using SoulcraftArena.Skills;
using SoulcraftArenaServerDatatypes;

namespace SoulcraftArena.Components
{
    public class CancelSkillComponent : BaseComponent
    {
        public override void Activate()
        {
            ActiveSkill skill = this.ComponentProperties.GetSkill(ComponentSkillType.CurrentSkill);
            if (skill != null)
            {
                //Disable gamepad input if last input type is Released, i.e. gamepad is released
                if (skill.MainSkillActionContainer.CurrentSkillAction != null &&
                    skill.MainSkillActionContainer.CurrentSkillAction.InputInfo.Type == InputType.Released)
                {
                    skill.ResetInput();
                }
                skill.Cancel(false);
            }
        }

        public override void Tick()
        {
        }
    }
}
