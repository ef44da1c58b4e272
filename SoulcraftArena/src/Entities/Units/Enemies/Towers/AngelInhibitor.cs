using Android.Runtime;
using Delta.Utilities.Datatypes;
using SoulcraftArena.Engine;
using SoulcraftArena.Skills;
using SoulcraftArena.UI.Scenes;

namespace SoulcraftArena.Entities.Units.Enemies.Towers
{
	/// <summary>
	/// An Inhibitor is a special type of building magically bound directly to the Crystal of Life. 
	/// The Crystal of Life is the source of mana power of the Divine Angels, and the Inhibitors are there to protect it. 
	/// They are twice as strong as normal towers, and they posess the ability to shoot down multiple targets at once. 
	/// Once all Inhibitors are destroyed, the army marching down that lane gets reinforcements through the use of ancient magic, 
	/// until they are to destroy the Crystal of Life once again.
	/// Destroying an Inhibitor will grant additional experience to the entire team, 
	/// as well as it grants the destroyer some experience and a decent amount of gold.
	/// </summary>
	[Preserve(AllMembers = true)]
	public class AngelInhibitor : Tower
	{
		protected override string outOfCombatEffectName
		{
			get { return "AngelTowerManaRegEffect"; }
		}

		public override string PortraitTextureName
		{
			get
			{
                return "IngameblockBuildingAngelTower";
			}
		}

		#region Constructors



		/// <summary>
		/// Initializes a new instance of the <see cref="AngelInhibitor"/> class.
		/// </summary>
		public AngelInhibitor()
			: this(Vector.Zero, Vector.Zero)
		{
		}



		/// <summary>
		/// Initializes a new instance of the <see cref="AngelInhibitor"/> class.
		/// </summary>
		/// <param name="setPosition">Position of the unit.</param>
		public AngelInhibitor(Vector setPosition)
			: this(setPosition, Vector.Zero)
		{
		}



		/// <summary>
		/// Initializes a new instance of the <see cref="AngelInhibitor"/> class.
		/// </summary>
		/// <param name="setPosition">Position of the unit.</param>
		/// <param name="setOrientation">Orientation of the unit.</param>
		public AngelInhibitor(Vector setPosition, Vector setOrientation)
			: this("AngelTower", setPosition, setOrientation)
		{
		}



		/// <summary>
		/// Initializes a new instance of the <see cref="AngelInhibitor"/> class.
		/// </summary>
		/// <param name="setName">Name of the unit.</param>
		/// <param name="setPosition">Position of the unit.</param>
		/// <param name="setOrientation">Orientation of the unit.</param>
		public AngelInhibitor(string setName, Vector setPosition, Vector setOrientation)
			: base(setName, setPosition, setOrientation)
		{
			// Inhibitors use their own warning sound instead of the tower one.
			hitAnnouncerSoundName = "InhibitorUnderAttack";
			// Virtual call from the constructor: a subclass override runs before that subclass's
			// own constructor body.
			AssignSkills();
		}


		#endregion


        protected virtual void AssignSkills()
        {
            RootScene rootScene = Program.RootScene;

            // Without a root scene no skills are attached.
            if (rootScene == null)
                return;

            string skillName = "AngelInhibitorSkillA";
            // The indexer throws if the skill name is missing from the loaded skill data.
            SkillSlotType type = rootScene.SkillManager.SkillDataDictionary[skillName].SkillSlotType;
            ActiveSkill skillA = new ActiveSkill(skillName, this, type);
            SkillSystem.AddSkill(skillA, skillName);

            skillName = "AngelInhibitorSkillOnDeath";
            type = rootScene.SkillManager.SkillDataDictionary[skillName].SkillSlotType;
            ActiveSkill skillOnDeath = new ActiveSkill(skillName, this, type);
            SkillSystem.AddSkill(skillOnDeath, skillName);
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
            Sound.Play((wasEnemy) ? "InhibitorDestroyed" : "InhibitorLost");
        }


		#endregion
	}
}
