using Android.Runtime;
using SoulcraftArena.Engine;
using SoulcraftArena.Level.GameModes;
using SoulcraftArena.Skills;
using SoulcraftArena.UI.Scenes;
using Delta.Rendering;
using Delta.Utilities.Datatypes;
using Delta.Utilities.Xml;
using SoulcraftArena.Entities.Trigger;

namespace SoulcraftArena.Entities.Units.Enemies.JungleCreeps
{
    /// <summary>
    /// Abomination jungle creep. Killing it lets the killer's lane boss spawner spawn one more enemy.
    /// </summary>
    [Preserve(AllMembers = true)]
    public class Abomination : BaseJungleCreep
    {
        public override string PortraitTextureName
        {
            get
            {
                return "IngameblockCreepAbomination";
            }
        }

        /// <summary>
        /// Sets properties to their default values
        /// </summary>
        public Abomination()
            : this(Vector.Zero, Vector.Zero)
        {
        }

        /// <summary>
        /// Sets properties properties to their values
        /// </summary>
        /// <param name="setPosition">Starting position of the abomination jungle creep</param>
        public Abomination(Vector setPosition)
            : this(setPosition, Vector.Zero)
        {
        }

        /// <summary>
        /// Sets properties properties to their values
        /// </summary>
        /// <param name="setPosition">Starting position of the abomination jungle creep</param>
        /// <param name="setOrientation">Starting facing of the abomination jungle creep</param>
        public Abomination(Vector setPosition, Vector setOrientation)
            : base("Abomination", setPosition, setOrientation)
        {
            var root = Program.RootScene;
            if (root != null)
            {
                // SkillA
                string typeA = "AbominationSkillA";
                // The indexer throws if the skill name is missing from the skill data, so each
                // name here must exist there.
                SkillSlotType slotType = root.SkillManager.SkillDataDictionary[typeA].SkillSlotType;
                var abominationSkillA = new ActiveSkill(typeA, this, slotType);
                SkillSystem.AddSkill(abominationSkillA, typeA);

                // OnDeath
                string typeOnDeath = "AbominationSkillOnDeath";
                slotType = root.SkillManager.SkillDataDictionary[typeOnDeath].SkillSlotType;
                var abominationSkillOnDeath = new ActiveSkill(typeOnDeath, this, slotType);
                SkillSystem.AddSkill(abominationSkillOnDeath, typeOnDeath);

                // Marked as a large minion only when the skills could be set up, since it is set
                // inside the root scene check.
                IsLargeMinion = true;
            }
        }

        /// <summary>
        /// Gets preload data from the jungle creep, and stores it
        /// </summary>
        /// <param name="data">The LowLevelPreloadData container where preload data will be stored</param>
        public override void GetPreloadData(LowLevelPreloadData data)
        {
            base.GetPreloadData(data);
            // Six death effects are preloaded so that several abominations can die close together
            // without loading more at that moment.
            data.AddEffect("AbominationDeathEffect", 6);
        }

        public override void OnDeath(BaseUnit killer, Damage damage, bool silent = false)
        {
            base.OnDeath(killer, damage, silent);

            // ForEachEntity goes on while the callback returns true and stops once it returns
            // false.
            ParentLevel.ForEachEntity((entity) =>
            {
                // Only a spawner on the killer's team gains an enemy. A kill with no killer grants
                // nothing.
                if (entity is LaneBossSpawner lbs && killer != null && lbs.Team == killer.Team)
                {
                    // Returning false after the first match means only one spawner is raised per
                    // kill.
                    lbs.EnemiesToSpawn++;
                    // we are only interested in one spawner here
                    return false;
                }

                return true;
            });
        }


    }
}
