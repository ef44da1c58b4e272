/*
 * Sets up a one-action attack skill in slot First. The constructor fills the main container with a
 * single SkillAction that plays "Attack". It gives that action a SkillProperties for each of the
 * four levels, tunes only the first level, and adds a cone-shaped target component that applies
 * damage.
 */
using SoulcraftArena.Components;
using SoulcraftArena.Entities.Units;
using SoulcraftArena.Entities.Units.Player;
using Delta.Rendering;
using Delta.Utilities.Helpers;
using Delta.Utilities.Datatypes;

namespace SoulcraftArena.Skills.ActiveSkills.EnemySkills
{
    public class DefaultWeaponSkill : ActiveSkill
    {
        public float AttackAnimationDamageDelay { get; private set; }
        private BaseUnit targetUnit;

        /// <summary>
        /// Chains with a null caster, so the skill can be built first and given its caster later,
        /// as SkillSystem.AddSkill does through SetCaster.
        /// </summary>
        public DefaultWeaponSkill() : this(null)
        {
        }

        public DefaultWeaponSkill(BaseUnit setCaster) : base("Default Skill", setCaster, SkillSlotType.First)
        {
            #region Skill Actions

            // Replaces any list the container already had, so index 0 below is always the action
            // set up here.
            MainSkillActionContainer.SkillActionList = new System.Collections.Generic.List<SkillAction>();
            MainSkillActionContainer.SkillActionList.Add(new SkillAction());
            MainSkillActionContainer.SkillActionList[0].ParentSkill = this;
            MainSkillActionContainer.SkillActionList[0].AnimationName = "Attack";
            // Each level gets its own SkillProperties holding the constructor defaults; only level
            // First is changed below, so levels Second to Fourth keep values such as DamageFlat 10
            // and ActivationDelay 0.
            MainSkillActionContainer.SkillActionList[0].SkillProperties[(int)Skills.SkillLevel.First] = new SkillProperties(MainSkillActionContainer.SkillActionList[0]);
            MainSkillActionContainer.SkillActionList[0].SkillProperties[(int)Skills.SkillLevel.Second] = new SkillProperties(MainSkillActionContainer.SkillActionList[0]);
            MainSkillActionContainer.SkillActionList[0].SkillProperties[(int)Skills.SkillLevel.Third] = new SkillProperties(MainSkillActionContainer.SkillActionList[0]);
            MainSkillActionContainer.SkillActionList[0].SkillProperties[(int)Skills.SkillLevel.Fourth] = new SkillProperties(MainSkillActionContainer.SkillActionList[0]);
            // First-level values: DamageFlat drops from the default 10 to 1, and DamageScaling 0.5
            // is later multiplied by the caster's Damage stat in SkillProperties.GetValue, so
            // Damage 2 gives a scaling of 1.0.
            MainSkillActionContainer.SkillActionList[0].SkillProperties[(int)Skills.SkillLevel.First].SetValue(SkillValueType.ActivationDelay, 0.5f);
            MainSkillActionContainer.SkillActionList[0].SkillProperties[(int)Skills.SkillLevel.First].SetValue(SkillValueType.AnimationSpeed, 1.0f);
            MainSkillActionContainer.SkillActionList[0].SkillProperties[(int)Skills.SkillLevel.First].SetValue(SkillValueType.AnimationDuration, 1.0f);
            MainSkillActionContainer.SkillActionList[0].SkillProperties[(int)Skills.SkillLevel.First].SetValue(SkillValueType.Duration, 1.0f);
            MainSkillActionContainer.SkillActionList[0].SkillProperties[(int)Skills.SkillLevel.First].SetValue(SkillValueType.DamageFlat, 1);
            MainSkillActionContainer.SkillActionList[0].SkillProperties[(int)Skills.SkillLevel.First].SetValue(SkillValueType.DamageScaling, 0.5f);
            MainSkillActionContainer.SkillActionList[0].SkillProperties[(int)Skills.SkillLevel.First].SetValue(SkillValueType.CastingTurnSpeedFactor, 0.25f);

            #region Components

            // The damage apply keeps a back reference to the cone component that owns it, so the
            // two are linked both ways before the component is attached to the action.
            ConeTargetComponent newComponent = new ConeTargetComponent();
            newComponent.TargetApplyList.Add(new DamageApply() { Component = newComponent });
            MainSkillActionContainer.SkillActionList[0].ComponentList = new System.Collections.Generic.List<BaseComponent>();
            MainSkillActionContainer.SkillActionList[0].ComponentList.Add(newComponent);
            #endregion

            #endregion
        }

    }
}
