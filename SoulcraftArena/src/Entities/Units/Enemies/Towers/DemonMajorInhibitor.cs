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
	class DemonMajorInhibitor : DemonInhibitor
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
		/// Initializes a new instance of the <see cref="DemonMajorInhibitor"/> class.
		/// </summary>
		public DemonMajorInhibitor()
			: this(Vector.Zero, Vector.Zero)
		{
		}



		/// <summary>
		/// Initializes a new instance of the <see cref="DemonMajorInhibitor"/> class.
		/// </summary>
		/// <param name="setPosition">Position of the unit.</param>
		public DemonMajorInhibitor(Vector setPosition)
			: this(setPosition, Vector.Zero)
		{
		}



		/// <summary>
		/// Initializes a new instance of the <see cref="DemonMajorInhibitor"/> class.
		/// </summary>
		/// <param name="setPosition">Position of the unit.</param>
		/// <param name="setOrientation">Orientation of the unit.</param>
		public DemonMajorInhibitor(Vector setPosition, Vector setOrientation)
			: this("DaemonTower", setPosition, setOrientation)
		{
		}




		/// <summary>
		/// Initializes a new instance of the <see cref="DemonMajorInhibitor"/> class.
		/// </summary>
		/// <param name="setName">Name of the unit.</param>
		/// <param name="setPosition">Position of the unit.</param>
		/// <param name="setOrientation">Orientation of the unit.</param>
		public DemonMajorInhibitor(string setName, Vector setPosition, Vector setOrientation)
			: base(setName, setPosition, setOrientation)
		{

		}


		#endregion



        /// <summary>
        /// Replaces the base inhibitor skills and is called from the DemonInhibitor constructor, so
        /// a major inhibitor never gets the regular inhibitor skills.
        /// </summary>
        protected override void AssignSkills()
        {
            RootScene rootScene = Program.RootScene;

            // Without a root scene no skills are attached.
            if (rootScene != null)
            {
                string skillName = "DemonMajorInhibitorSkillA";
                // The indexer throws if the skill name is missing from the loaded skill data.
                SkillSlotType type = rootScene.SkillManager.SkillDataDictionary[skillName].SkillSlotType;
                ActiveSkill skillA = new ActiveSkill(skillName, this, type);
                SkillSystem.AddSkill(skillA, skillName);


                skillName = "DemonMajorInhibitorSkillOnDeath";
                type = rootScene.SkillManager.SkillDataDictionary[skillName].SkillSlotType;
                ActiveSkill skillOnDeath = new ActiveSkill(skillName, this, type);
                SkillSystem.AddSkill(skillOnDeath, skillName);
            }
        }
	}
}
