using Android.Runtime;
using Delta.Utilities.Datatypes;
using SoulcraftArena.Engine;
using SoulcraftArena.Skills;
using SoulcraftArena.UI.Scenes;

namespace SoulcraftArena.Entities.Units.Enemies.Towers
{
	/// <summary>
	/// In their greediness to share the hectic sensations of mortals, (after sufficient corruption through them), 
	/// the nobles can form a sacred pact with said mortals whereby they bind their souls to the Angel Main Temples kept by the noble families, 
	/// granting them the ability to respawn within one of these temples. 
	/// The temples, however, are heavily and efficaciously guarded, protected against intruders. 
	/// They are easy to reach for Divine Angels who have formed such a pact though, giving them a slight advantage over strayed mortals. 
	/// The Main Temples are the heart of the Mistbound Angels. As such, they have to be protected at all costs. 
	/// The Crystal of Life, generating the Pristine Mana for these units, is attracting a divine mist as well, protecting the temple with its power.
	/// Destroying a Main Temple will also grant additional experience to the entire team, as well as it grants the destroyer a LOT of 
	/// experience and a serious amount of gold.
	/// </summary>
	[Preserve(AllMembers = true)]
	public class AngelTower : Tower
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
		/// Initializes a new instance of the <see cref="AngelTower"/> class.
		/// </summary>
		public AngelTower()
			: this(Vector.Zero, Vector.Zero)
		{
		}



		/// <summary>
		/// Initializes a new instance of the <see cref="AngelTower"/> class.
		/// </summary>
		/// <param name="setPosition">Position of the unit.</param>
		public AngelTower(Vector setPosition)
			: this(setPosition, Vector.Zero)
		{
		}



		/// <summary>
		/// Initializes a new instance of the <see cref="AngelTower"/> class.
		/// </summary>
		/// <param name="setPosition">Position of the unit.</param>
		/// <param name="setOrientation">Orientation of the unit.</param>
		public AngelTower(Vector setPosition, Vector setOrientation)
			: this("AngelTower", setPosition, setOrientation)
		{

		}



		/// <summary>
		/// Initializes a new instance of the <see cref="AngelTower"/> class.
		/// </summary>
		/// <param name="setName">Name of the unit.</param>
		/// <param name="setPosition">Position of the unit.</param>
		/// <param name="setOrientation">Orientation of the unit.</param>
		public AngelTower(string setName, Vector setPosition, Vector setOrientation)
			: base(setName, setPosition, setOrientation)
		{
			// Played when this tower takes damage; inhibitors set their own sound instead.
			hitAnnouncerSoundName = "TowerUnderAttack";

			RootScene rootScene = Program.RootScene;

			// Skills are only attached when a root scene exists, so towers built before the scene
			// is ready have no attack or death skill.
			if (rootScene != null)
			{
				string skillName = "AngelTowerSkillA";
				// The indexer throws if the skill name is missing from the loaded skill data.
				SkillSlotType type = rootScene.SkillManager.SkillDataDictionary[skillName].SkillSlotType;
				ActiveSkill skillA = new ActiveSkill(skillName, this, type);
				SkillSystem.AddSkill(skillA, skillName);

				skillName = "AngelTowerSkillOnDeath";
				type = rootScene.SkillManager.SkillDataDictionary[skillName].SkillSlotType;
				ActiveSkill skillOnDeath = new ActiveSkill(skillName, this, type);
				SkillSystem.AddSkill(skillOnDeath, skillName);
			}
		}


		#endregion



		#region Timer panel handling


		/// <summary>
		/// Check if the timer should be shown or not.
		/// </summary>
		protected override void CheckDefenseTimePanelVisibility()
		{
			// The base check runs first, then the panel is shown only once less than 60 seconds of
			// defense time remain; at 60 or more it stays hidden.
			base.CheckDefenseTimePanelVisibility();
			EnableTimerPanel = PendingDefenseTime < 60f;
		}


		#endregion
	}
}
