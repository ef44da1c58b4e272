using Android.Runtime;
using SoulcraftArena.Engine;
using SoulcraftArena.Level.GameModes;
using SoulcraftArena.Skills;
using SoulcraftArena.UI.Scenes;
using Delta.Utilities.Datatypes;
using Delta.Utilities.Xml;

namespace SoulcraftArena.Entities.Units.Enemies.JungleCreeps
{
    /// <summary>
    /// Zombie jungle creep.
    /// </summary>
    [Preserve(AllMembers = true)]
    public class Zombie : BaseJungleCreep
    {
        public override string PortraitTextureName
        {
            get
            {
                return "IngameblockCreepZombie";
            }
        }

        /// <summary>
        /// Sets properties to their default values
        /// </summary>
        public Zombie()
            : this(Vector.Zero, Vector.Zero)
        {
        }

        /// <summary>
        /// Sets properties properties to their values
        /// </summary>
        /// <param name="setPosition">Starting position of the zombie jungle creep</param>
        public Zombie(Vector setPosition)
            : this(setPosition, Vector.Zero)
        {
        }

        /// <summary>
        /// Sets properties properties to their values
        /// </summary>
        /// <param name="setPosition">Starting position of the zombie jungle creep</param>
        /// <param name="setOrientation">Starting facing of the zombie jungle creep</param>
        public Zombie(Vector setPosition, Vector setOrientation)
            : base("Zombie", setPosition, setOrientation)
        {
            var root = Program.RootScene;
            if (root != null)
            {
                // SkillA
                string typeA = "ZombieSkillA";
                // Every skill name must exist in SkillDataDictionary, or the constructor throws.
                SkillSlotType slotType = root.SkillManager.SkillDataDictionary[typeA].SkillSlotType;
                var zombieSkillA = new ActiveSkill(typeA, this, slotType);
                SkillSystem.AddSkill(zombieSkillA, typeA);

                // OnDeath
                string typeOnDeath = "ZombieSkillOnDeath";
                slotType = root.SkillManager.SkillDataDictionary[typeOnDeath].SkillSlotType;
                var zombieSkillOnDeath = new ActiveSkill(typeOnDeath, this, slotType);
                SkillSystem.AddSkill(zombieSkillOnDeath, typeOnDeath);
            }
            // Shadow values are applied after skills, whether or not a root scene exists.
            shadowMaterialAlpha = JungleCreepShadowAlpha;
            shadowMaterialSize = JungleCreepShadowSize;
        }

        /// <summary>
        /// Gets preload data from the jungle creep, and stores it
        /// </summary>
        /// <param name="data">The LowLevelPreloadData container where preload data will be stored</param>
        public override void GetPreloadData(LowLevelPreloadData data)
        {
            base.GetPreloadData(data);
            // Six death effects are preloaded for creeps dying in groups.
            data.AddEffect("ZombieDeathEffect", 6);
        }
    }
}
