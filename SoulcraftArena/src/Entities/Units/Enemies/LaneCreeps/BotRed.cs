/*
 * Red elite lane bot: a LaneBot with its own portrait texture. When a root scene exists, it adds a
 * steering skill and an on-death skill, each with the slot type found in the skill manager's data.
 */
using Android.Runtime;
using Delta;
using Delta.Utilities.Datatypes;
using SoulcraftArena.Skills;

namespace SoulcraftArena.Entities.Units.Enemies.LaneCreeps
{
    [Preserve(AllMembers = true)]
    public class BotRed : LaneBot
    {
        #region HUD-Portrait
        public override string PortraitTextureName
        {
            get { return "IngameblockCharfaceSuperBotRed"; }
        }
        #endregion


        public BotRed()
            : this("SuperBotRed", Vector.Zero)
        {
        }

        public BotRed(string name, Vector position)
            : this(name, position, Vector.Zero)
        {
        }

        public BotRed(string name, Vector position, Vector orientation)
            : base(name, position, orientation)
        {
            // With no root scene the bot is built without skills.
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
                // The death skill's slot type is looked up separately from the steering skill's.
                SkillSlotType deathSkillSlotType = Program.RootScene.SkillManager.SkillDataDictionary[deathSkillName].SkillSlotType;

                ActiveSkill deathSkill = new ActiveSkill(deathSkillName, this, deathSkillSlotType);
                SkillSystem.AddSkill(deathSkill);
            }
        }
    }
}
