/*
 * Dark melee lane creep. It fixes its unit name, adds a steering skill and an on-death skill from
 * the skill manager's data when a root scene exists, and applies the shared lane-creep shadow
 * settings. Its preload data asks for its melee effect with a count of 6.
 */
using Android.Runtime;
using Delta;
using Delta.Utilities.Datatypes;
using SoulcraftArena.AI.States.LaneCreeps;
using SoulcraftArena.Engine.FSM;
using SoulcraftArena.Skills;
using SoulcraftArena.UI.Scenes;

namespace SoulcraftArena.Entities.Units.Enemies.LaneCreeps
{
    /// <summary>
    /// Normal Lane Creep DarkMelee
    /// </summary>
    [Preserve(AllMembers = true)]
    public class DarkMeleeCreep : BaseLaneCreep
    {
        public DarkMeleeCreep()
            : this(Vector.Zero, Vector.Zero)
        {
        }

        public DarkMeleeCreep(Vector setPosition)
            : this(setPosition, Vector.Zero)
        {
        }

        public DarkMeleeCreep(Vector setPosition, Vector setOrientation)
            : base("DarkMeleeCreep", setPosition, setOrientation)
        {
            RootScene rootScene = Program.RootScene;
            // Skill setup needs the root scene's skill manager; without one the creep gets no
            // skills but still receives its shadow settings below.
            if (rootScene != null)
            {
                string steeringSkillName = "DarkMeleeCreepSkillA";
                SkillSlotType steeringSkillSlotType = rootScene.SkillManager.SkillDataDictionary[steeringSkillName].SkillSlotType;

                ActiveSkill steering = new ActiveSkill(steeringSkillName, this, steeringSkillSlotType);
                // Each skill is registered under its data name, passed as the second argument.
                SkillSystem.AddSkill(steering, steeringSkillName);

                string deathSkillName = "DarkMeleeCreepSkillOnDeath";
                // The slot-type variable is reused here to hold the death skill's slot type.
                steeringSkillSlotType = rootScene.SkillManager.SkillDataDictionary[deathSkillName].SkillSlotType;

                ActiveSkill deathSkill = new ActiveSkill(deathSkillName, this, steeringSkillSlotType);
                SkillSystem.AddSkill(deathSkill, deathSkillName);
            }

            // Copies the base class defaults, so changing LaneCreepShadowAlpha or
            // LaneCreepShadowSize changes this creep's shadow.
            shadowMaterialAlpha = LaneCreepShadowAlpha;
            shadowMaterialSize = LaneCreepShadowSize;
        }

        #region HUD-Portrait
        public override string PortraitTextureName
        {
            get { return "IngameblockCreepDarkMelee"; }
        }
        #endregion

        public override void GetPreloadData(Engine.LowLevelPreloadData data)
        {
            base.GetPreloadData(data);

            // Adds this creep's attack effect with a count of 6 on top of what the base preload
            // requests.
            data.AddEffect("CreepDarkMeleeEffect", 6);
        }
    }
}
