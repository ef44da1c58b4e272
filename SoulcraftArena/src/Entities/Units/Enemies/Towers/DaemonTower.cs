using Android.Runtime;
using Delta.Utilities.Datatypes;
using SoulcraftArena.Engine;
using SoulcraftArena.Skills;
using SoulcraftArena.UI.Scenes;

namespace SoulcraftArena.Entities.Units.Enemies.Towers
{
	/// <summary>
	/// Among the Fallen Angels, towers, or more correctly, 
	/// Ancient Daemonic Fortresses are a popular way to protect the current territories. 
	/// They are different than most designs allowed for mortals as well as for their angelic origins 
	/// as their current purpose is purely defensive in nature. 
	/// These fortifications are rare and their numbers vary from clan to clan.
	/// </summary>
	[Preserve(AllMembers = true)]
	public class DaemonTower : Tower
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
		/// Initializes a new instance of the <see cref="DaemonTower"/> class.
		/// </summary>
		public DaemonTower()
			: this(Vector.Zero, Vector.Zero)
		{
		}



		/// <summary>
		/// Initializes a new instance of the <see cref="DaemonTower"/> class.
		/// </summary>
		/// <param name="setPosition">Position of the unit.</param>
		public DaemonTower(Vector setPosition)
			: this(setPosition, Vector.Zero)
		{
		}



		/// <summary>
		/// Initializes a new instance of the <see cref="DaemonTower"/> class.
		/// </summary>
		/// <param name="setPosition">Position of the unit.</param>
		/// <param name="setOrientation">Orientation of the unit.</param>
		public DaemonTower(Vector setPosition, Vector setOrientation)
			: this("DaemonTower", setPosition, setOrientation)
		{
		}



		/// <summary>
		/// Initializes a new instance of the <see cref="DaemonTower"/> class.
		/// </summary>
		/// <param name="setName">Name of the unit.</param>
		/// <param name="setPosition">Position of the unit.</param>
		/// <param name="setOrientation">Orientation of the unit.</param>
		public DaemonTower(string setName, Vector setPosition, Vector setOrientation)
			: base(setName, setPosition, setOrientation)
		{
			// Played when this tower takes damage.
			hitAnnouncerSoundName = "TowerUnderAttack";

			RootScene rootScene = Program.RootScene;

			// Without a root scene no skills are attached.
			if (rootScene != null)
			{
				string skillName = "DaemonTowerSkillA";
				// The indexer throws if the skill name is missing from the loaded skill data.
				SkillSlotType type = rootScene.SkillManager.SkillDataDictionary[skillName].SkillSlotType;
				ActiveSkill skillA = new ActiveSkill(skillName, this, type);
				SkillSystem.AddSkill(skillA, skillName);

				skillName = "DaemonTowerSkillOnDeath";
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
			base.CheckDefenseTimePanelVisibility();
			// The panel is shown only below 60 seconds of remaining defense time.
			EnableTimerPanel = PendingDefenseTime < 60f;
		}


		#endregion
	}
}
