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
    /// Ghost jungle creep.
    /// </summary>
    [Preserve(AllMembers = true)]
    public class Ghost : BaseJungleCreep
    {
        public override string PortraitTextureName
        {
            get
            {
                return "IngameblockCreepGhost";
            }
        }

        /// <summary>
        /// Sets properties to their default values
        /// </summary>
        public Ghost()
            : this(Vector.Zero, Vector.Zero)
        {
        }

        /// <summary>
        /// Sets properties properties to their values
        /// </summary>
        /// <param name="setPosition">Starting position of the ghost jungle creep</param>
        public Ghost(Vector setPosition)
            : this(setPosition, Vector.Zero)
        {
        }

        /// <summary>
        /// Sets properties properties to their values
        /// </summary>
        /// <param name="setPosition">Starting position of the ghost jungle creep</param>
        /// <param name="setOrientation">Starting facing of the ghost jungle creep</param>
        public Ghost(Vector setPosition, Vector setOrientation)
            : base("Ghost", setPosition, setOrientation)
        {
            // Without a root scene, for example when the unit is only built to read its data, no
            // skills are added.
            var root = Program.RootScene;
            if (root != null)
            {
                // SkillA
                string typeA = "GhostSkillA";
                SkillSlotType slotType = root.SkillManager.SkillDataDictionary[typeA].SkillSlotType;
                var ghostSkillA = new ActiveSkill(typeA, this, slotType);
                SkillSystem.AddSkill(ghostSkillA, typeA);

                // OnDeath
                string typeOnDeath = "GhostSkillOnDeath";
                slotType = root.SkillManager.SkillDataDictionary[typeOnDeath].SkillSlotType;
                var ghostSkillOnDeath = new ActiveSkill(typeOnDeath, this, slotType);
                SkillSystem.AddSkill(ghostSkillOnDeath, typeOnDeath);
            }
            // Shadow values come from the base jungle creep fields and are set after the base
            // constructor has run.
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
            data.AddEffect("GhostDeathEffect", 6);
        }
    }
}
