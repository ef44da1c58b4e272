namespace SoulcraftArena.Components
{
    using Delta.Utilities.Xml;
    using SoulcraftArena.Entities.Units;
    using SoulcraftArena.Helpers;
    using SoulcraftArena.Skills;
    using SoulcraftArenaServerDatatypes;

    /// <summary>
    /// Selects the current skill
    /// </summary>
    public class SelectSkillComponent : BaseComponent
    {
        /// <summary>
        /// Activates this component
        /// </summary>
        public override void Activate()
        {
            // Like the reset component, nothing happens without a caster.
            if (this.ComponentProperties.GetUnit(ComponentUnitType.Caster) == null)
            {
                return;
            }

            ActiveSkill skill = this.ComponentProperties.GetSkill(ComponentSkillType.CurrentSkill);
            // Every skill is deselected first so that only one remains selected afterwards.
            this.ComponentProperties.GetUnit(ComponentUnitType.Caster).SkillSystem.ForEachSkill(delegate(ActiveSkill activeSkill)
            {
                activeSkill.IsSelected = false;

                return true;
            });

            // Without a current skill, the clear still runs and leaves nothing selected.
            if (skill != null)
            {
                skill.IsSelected = true;
            }
        }

        /// <summary>
        /// Ticks this component
        /// </summary>
        public override void Tick()
        {
        }
    }
}
