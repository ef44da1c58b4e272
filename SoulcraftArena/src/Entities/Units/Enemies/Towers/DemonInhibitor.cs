using Android.Runtime;
using Delta.Utilities.Datatypes;

using SoulcraftArena.Engine;
using SoulcraftArena.Skills;
using SoulcraftArena.UI.Scenes;

namespace SoulcraftArena.Entities.Units.Enemies.Towers
{
	/// <summary>
	/// The Dark Spire, where the Demons protect the Crystal of Life through the usage of an Inhibitor, twice as strong as other towers. 
	/// They can be used to infect the corrupted souls with even more evil thoughts, which will aid the attacker when destroying a Main Temple. 
	/// They are able to hunt down mortals, spilling blood and tears throughout the entire world. 
	/// The Dark Spire is the roof and heart of the Fallen Angels, and needs to be protected. 
	/// The Major Inhibitors create the ideal roots for displaying the dominance of the Demonborn, corrupting, slaying, and destroying.
	/// </summary>
	[Preserve(AllMembers = true)]
	public class DemonInhibitor : Tower
	{
		protected override string outOfCombatEffectName
		{
			get { return "DemonTowerManaRegEffect"; }
		}

		public override string PortraitTextureName
		{
			get
			{
                return "IngameblockBuildingDemonTower";
			}
		}

		#region Constructors



		/// <summary>
		/// Initializes a new instance of the <see cref="DemonInhibitor"/> class.
		/// </summary>
		public DemonInhibitor()
			: this(Vector.Zero, Vector.Zero)
		{
		}



		/// <summary>
		/// Initializes a new instance of the <see cref="DemonInhibitor"/> class.
		/// </summary>
		/// <param name="setPosition">Position of the unit.</param>
		public DemonInhibitor(Vector setPosition)
			: this(setPosition, Vector.Zero)
		{
		}



		/// <summary>
		/// Initializes a new instance of the <see cref="DemonInhibitor"/> class.
		/// </summary>
		/// <param name="setPosition">Position of the unit.</param>
		/// <param name="setOrientation">Orientation of the unit.</param>
		public DemonInhibitor(Vector setPosition, Vector setOrientation)
			: this("DaemonTower", setPosition, setOrientation)
		{
		}




		/// <summary>
		/// Initializes a new instance of the <see cref="DemonInhibitor"/> class.
		/// </summary>
		/// <param name="setName">Name of the unit.</param>
		/// <param name="setPosition">Position of the unit.</param>
		/// <param name="setOrientation">Orientation of the unit.</param>
		public DemonInhibitor(string setName, Vector setPosition, Vector setOrientation)
			: base(setName, setPosition, setOrientation)
		{
			// Inhibitors use their own warning sound instead of the tower one.
			hitAnnouncerSoundName = "InhibitorUnderAttack";
			// Virtual call from the constructor: DemonMajorInhibitor's override runs here, so a
			// major inhibitor gets only its own skills.
			AssignSkills();
		}


		#endregion



		public override void GetPreloadData(LowLevelPreloadData data)
		{
			 base.GetPreloadData(data);
		}



        protected virtual void AssignSkills()
        {
            RootScene rootScene = Program.RootScene;

            // Without a root scene no skills are attached.
            if (rootScene != null)
            {
                string skillName = "DemonInhibitorSkillA";
                // The indexer throws if the skill name is missing from the loaded skill data.
                SkillSlotType type = rootScene.SkillManager.SkillDataDictionary[skillName].SkillSlotType;
                ActiveSkill skillA = new ActiveSkill(skillName, this, type);
                SkillSystem.AddSkill(skillA, skillName);


                skillName = "DemonInhibitorSkillOnDeath";
                type = rootScene.SkillManager.SkillDataDictionary[skillName].SkillSlotType;
                ActiveSkill skillOnDeath = new ActiveSkill(skillName, this, type);
                SkillSystem.AddSkill(skillOnDeath, skillName);
            }
        }


        #region Timer panel handling


		/// <summary>
		/// Updates the countdown.
		/// </summary>
		public override void UpdateCountdown()
		{
			// inhibitors never countdown
		}


        protected override void PlayDestructionAnnouncer(bool wasEnemy)
        {
            // Announces either the destruction of an enemy inhibitor or the loss of one of our
            // own.
            if (wasEnemy)
                Sound.Play("InhibitorDestroyed");
            else
                Sound.Play("InhibitorLost");
        }


        #endregion
    }
}
