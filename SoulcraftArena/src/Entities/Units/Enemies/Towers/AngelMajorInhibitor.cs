using Android.Runtime;
using SoulcraftArena.Engine;
using SoulcraftArena.UI.Scenes;
using Delta.Utilities.Datatypes;
using Delta.Utilities.Xml;
using SoulcraftArena.Entities.Trigger;
using SoulcraftArena.Multiplayer;
using SoulcraftArena.Skills;

namespace SoulcraftArena.Entities.Units.Enemies.Towers
{
    /// <summary>
    /// Specific tower class.
    /// Angel Shrine is a special spell and doesn't do damage.
    /// It undocks the enemies from all spells and causes them to go back to the closest Spawn point.
    /// </summary>
    [Preserve(AllMembers = true)]
    class AngelMajorInhibitor : AngelInhibitor
    {
        /// <summary>
        /// This effect name replaces the base class choice for this tower type.
        /// </summary>
        protected override string outOfCombatEffectName { get { return "AngelTowerManaRegEffect"; } }

        public override string PortraitTextureName
        {
            get
            {
                return "IngameblockBuildingAngelTower";
            }
        }

        /// <summary>
        /// Sets properties to their default values
        /// </summary>
        public AngelMajorInhibitor()
            : this(Vector.Zero, Vector.Zero)
        {
        }

        /// <summary>
        /// Sets properties to their values
        /// </summary>
        /// <param name="setPosition">Starting position of the Angel Shrine</param>
        public AngelMajorInhibitor(Vector setPosition)
            : this(setPosition, Vector.Zero)
        {
        }

        /// <summary>
        /// Sets the properties of the Angel Shrine
        /// </summary>
        /// <param name="setPosition">Starting position of the Angel Shrine</param>
        /// <param name="setOrientation">Starting facing dircetion of the Angel Shrine</param>
        public AngelMajorInhibitor(Vector setPosition, Vector setOrientation)
            : this("AngelTower", setPosition, setOrientation)
        {
        }

        /// <summary>
        /// Passes the name straight through; the shorter constructors use "AngelTower".
        /// </summary>
        public AngelMajorInhibitor(string setName, Vector setPosition, Vector setOrientation) : base(setName, setPosition, setOrientation)
        {
        }

        /// <summary>
        /// Skills are assigned through this override instead of the constructor. The missing-name
        /// rule still applies: each name must be in SkillDataDictionary, or the lookup throws.
        /// </summary>
        protected override void AssignSkills()
        {
            var root = Program.RootScene;
            if (root != null)
            {
                // SkillA
                string typeA = "AngelMajorInhibitorSkillA";
                SkillSlotType slotType = root.SkillManager.SkillDataDictionary[typeA].SkillSlotType;
                var angelSkillA = new ActiveSkill(typeA, this, slotType);
                SkillSystem.AddSkill(angelSkillA, typeA);

                // OnDeath
                string typeOnDeath = "AngelMajorInhibitorSkillOnDeath";
                slotType = root.SkillManager.SkillDataDictionary[typeOnDeath].SkillSlotType;
                var angelSkillOnDeath = new ActiveSkill(typeOnDeath, this, slotType);
                SkillSystem.AddSkill(angelSkillOnDeath, typeOnDeath);
            }
        }
    }
}
