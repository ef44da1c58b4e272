/*
 * A stronger lane creep built under the unit name Abomination. When a root scene exists, it adds a
 * steering skill and an on-death skill from the skill manager's data and marks itself as a large
 * minion. Unlike the other lane creeps shown, it assigns no shadow values. Its preload data adds
 * its death effect with a count of 6.
 */
using Android.Runtime;
using Delta;
using Delta.Utilities.Datatypes;
using SoulcraftArena.Engine;
using SoulcraftArena.Skills;
using SoulcraftArena.UI.Scenes;

namespace SoulcraftArena.Entities.Units.Enemies.LaneCreeps
{
    /// <summary>
    /// A more powerful creep, like the overpowered bot, but not an idiot to play against
    /// </summary>
    
    [Preserve(AllMembers = true)]
    internal class LaneAbomination : BaseLaneCreep
    {
        #region HUD-Portrait
        public override string PortraitTextureName
        {
            get { return "IngameblockCreepAbomination"; }
        }
        #endregion

        public LaneAbomination()
            : this(Vector.Zero, Vector.Zero)
        {
        }

        public LaneAbomination(Vector setPosition)
            : this(setPosition, Vector.Zero)
        {
        }

        public LaneAbomination(Vector setPosition, Vector setOrientation)
            : base("Abomination", setPosition, setOrientation)
        {
            RootScene rootScene = Program.RootScene;
            // Everything in this branch, including IsLargeMinion, happens only when a root scene
            // exists; otherwise the creep keeps its base defaults.
            if (rootScene != null)
            {
                string steeringSkillName = "LaneAbominationSkillA";
                SkillSlotType steeringSkillSlotType = rootScene.SkillManager.SkillDataDictionary[steeringSkillName].SkillSlotType;

                ActiveSkill steering = new ActiveSkill(steeringSkillName, this, steeringSkillSlotType);
                // Each skill is registered under its data name, passed as the second argument.
                SkillSystem.AddSkill(steering, steeringSkillName);

                string deathSkillName = "LaneAbominationSkillOnDeath";
                // The slot-type variable is reused for the death skill's slot type.
                steeringSkillSlotType = rootScene.SkillManager.SkillDataDictionary[deathSkillName].SkillSlotType;

                ActiveSkill deathSkill = new ActiveSkill(deathSkillName, this, steeringSkillSlotType);
                SkillSystem.AddSkill(deathSkill, deathSkillName);

                IsLargeMinion = true;
            }
        }

        public override void GetPreloadData(LowLevelPreloadData data)
        {
            base.GetPreloadData(data);

            // Adds the death effect with a count of 6 on top of the base preload.
            data.AddEffect("AbominationDeathEffect", 6);
        }
    }
}
