/*
 * Blue elite lane bot: a LaneBot with its own portrait texture. When a root scene exists, it looks
 * up the slot type of a steering skill and an on-death skill in the skill manager's data and adds
 * both as active skills. It registers the same skill names that BotRed does.
 */
using Android.Runtime;
using Delta;
using Delta.Utilities.Datatypes;
using SoulcraftArena.Skills;

namespace SoulcraftArena.Entities.Units.Enemies.LaneCreeps
{
    [Preserve(AllMembers = true)]
    public class BotBlue : LaneBot
    {
        #region HUD-Portrait
        public override string PortraitTextureName
        {
            get { return "IngameblockCharfaceSuperBot"; }
        }
        #endregion


        public BotBlue()
            : this("SuperBotBlue", Vector.Zero)
        {
        }

        public BotBlue(string name, Vector position)
            : this(name, position, Vector.Zero)
        {
        }

        public BotBlue(string name, Vector position, Vector orientation)
            : base(name, position, orientation)
        {
            // Skill setup needs the root scene's skill manager; with no root scene the bot is
            // built without these skills.
            if (Program.RootScene != null)
            {
                string steeringSkillName = "BotRedSkillA";
                SkillSlotType steeringSkillSlotType = Program.RootScene.SkillManager.SkillDataDictionary[steeringSkillName].SkillSlotType;

                ActiveSkill steering = new ActiveSkill(steeringSkillName, this, steeringSkillSlotType);
                // Added with a single argument, unlike the lane creeps, which also pass the skill
                // name.
                SkillSystem.AddSkill(steering);

                // Add LaneBotDeathSkill
                string deathSkillName = "BotRedSkillOnDeath";
                // The death skill's slot type is looked up separately, because it may differ from
                // the steering skill's.
                SkillSlotType deathSkillSlotType = Program.RootScene.SkillManager.SkillDataDictionary[deathSkillName].SkillSlotType;

                ActiveSkill deathSkill = new ActiveSkill(deathSkillName, this, deathSkillSlotType);
                SkillSystem.AddSkill(deathSkill);
            }
        }
    }
}
