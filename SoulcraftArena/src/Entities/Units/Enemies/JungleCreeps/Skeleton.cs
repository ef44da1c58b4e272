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
    /// Skeleton jungle creep.
    /// </summary>
    [Preserve(AllMembers = true)]
    public class Skeleton : BaseJungleCreep
    {
        public override string PortraitTextureName
        {
            get
            {
                return "IngameblockCreepSkeleton";
            }
        }

        /// <summary>
        /// Sets properties to their default values
        /// </summary>
        public Skeleton()
            : this(Vector.Zero, Vector.Zero)
        {
        }

        /// <summary>
        /// Sets the position of the Skeleton jungle creep
        /// </summary>
        /// <param name="setPosition">Starting position of the Skeleton Jungle Creep</param>
        public Skeleton(Vector setPosition)
            : this(setPosition, Vector.Zero)
        {
        }

        /// <summary>
        /// Sets the properties of the Skeleton jungle creep
        /// </summary>
        /// <param name="setPosition">Starting position of the Skeleton Jungle Creep</param>
        /// <param name="setOrientation">Starting facing of the Skeleton Jungle Creep</param>
        public Skeleton(Vector setPosition, Vector setOrientation)
            : base("Skeleton", setPosition, setOrientation)
        {
            var root = Program.RootScene;
            if (root != null)
            {
                // SkillA
                string typeA = "SkeletonSkillA";
                // Every skill name must exist in SkillDataDictionary, or the constructor throws.
                SkillSlotType slotType = root.SkillManager.SkillDataDictionary[typeA].SkillSlotType;
                var skeletonSkillA = new ActiveSkill(typeA, this, slotType);
                SkillSystem.AddSkill(skeletonSkillA, typeA);

                // OnDeath
                string typeOnDeath = "SkeletonSkillOnDeath";
                slotType = root.SkillManager.SkillDataDictionary[typeOnDeath].SkillSlotType;
                var skeletonSkillOnDeath = new ActiveSkill(typeOnDeath, this, slotType);
                SkillSystem.AddSkill(skeletonSkillOnDeath, typeOnDeath);
            }
            // Shadow values come from the base class fields, so a change to the defaults there
            // applies to all jungle creeps.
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
            // Six skeleton death effects are preloaded, so several deaths at once need no loading
            // during play.
            data.AddEffect("SkeletonDeathEffect", 6);
        }
    }
}
