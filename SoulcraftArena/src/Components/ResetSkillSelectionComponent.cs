/*
 * Deselects every skill of the caster and then selects the skill in slot zero, which returns the
 * caster's selection to its first skill. Nothing happens when there is no caster.
 */
namespace SoulcraftArena.Components
{
    using Delta.Utilities.Xml;
    using SoulcraftArena.Entities.Units;
    using SoulcraftArena.Helpers;
    using SoulcraftArena.Skills;
    using SoulcraftArenaServerDatatypes;

    /// <summary>
    /// Resets skill selection
    /// </summary>
    public class ResetSkillSelectionComponent : BaseComponent
    {
        /// <summary>
        /// Activates this component
        /// </summary>
        public override void Activate()
        {
            BaseUnit caster = this.ComponentProperties.GetUnit(ComponentUnitType.Caster);

            if (caster != null)
            {
                // The deselection pass runs first so that the later selection of slot zero is not
                // undone.
                caster.SkillSystem.ForEachSkill(
                delegate(ActiveSkill skill)
                {
                    skill.IsSelected = false;

                    return true;
                });

                // If slot zero is empty, every skill is left deselected.
                if (caster.SkillSystem.Skills[0] != null)
                {
                    caster.SkillSystem.Skills[0].IsSelected = true;
                }
            }
        }

        /// <summary>
        /// Ticks this instance
        /// </summary>
        public override void Tick()
        {
        }
    }
}
