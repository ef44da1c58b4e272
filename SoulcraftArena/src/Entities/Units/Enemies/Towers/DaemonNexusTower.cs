using Android.Runtime;
using Delta.Utilities.Datatypes;
using SoulcraftArena.Engine;
using SoulcraftArena.Effects;
using SoulcraftArena.Level;
using SoulcraftArena.Level.GameModes;
using SoulcraftArena.Skills;
using SoulcraftArena.UI.Scenes;
using Delta.Rendering.Cameras;

namespace SoulcraftArena.Entities.Units.Enemies.Towers
{
	/// <summary>
	/// These special type of Divine Angels have been corrupted by Mephisto's power, 
	/// but rejected any forms that equal a lesser inspiration than them. 
	/// They force their corrupted Fallen Brethren to protect it at all costs. 
	/// The Fallen Angels, therefore, try to defend their lord and master in any way possible. 
	/// The Angel Nexus Towers are one of their most specialized, valuable, and powerful tools that they can use in their daily lives, 
	/// together with small towns and territories under their control.
	/// </summary>
	[Preserve(AllMembers = true)]
	public class DaemonNexusTower : DaemonTower
	{
		protected override string outOfCombatEffectName
		{
			get { return "DemonTowerManaRegEffect"; }
		}

		public override string PortraitTextureName
		{
			get
			{
                return "IngameblockBuildingDemonTowerBase";
			}
		}

		#region Constructors



		/// <summary>
		/// Initializes a new instance of the <see cref="DaemonNexusTower"/> class.
		/// </summary>
		public DaemonNexusTower()
			: this(Vector.Zero, Vector.Zero)
		{
		}



		/// <summary>
		/// Initializes a new instance of the <see cref="DaemonNexusTower"/> class.
		/// </summary>
		/// <param name="setPosition">Position of the unit.</param>
		public DaemonNexusTower(Vector setPosition)
			: this(setPosition, Vector.Zero)
		{
		}



		/// <summary>
		/// Initializes a new instance of the <see cref="DaemonNexusTower"/> class.
		/// </summary>
		/// <param name="setPosition">Position of the unit.</param>
		/// <param name="setOrientation">Orientation of the unit.</param>
		public DaemonNexusTower(Vector setPosition, Vector setOrientation)
			: base("DaemonTower", setPosition, setOrientation)
		{

            // Skills are only attached when a root scene exists; the DaemonTower constructor has
            // already added its own skills before this runs.
            RootScene rootScene = Program.RootScene;

            if (rootScene != null)
            {
                string skillName = "DaemonNexusTowerSkillA";
                // The indexer throws if the skill name is missing from the loaded skill data.
                SkillSlotType type = rootScene.SkillManager.SkillDataDictionary[skillName].SkillSlotType;
                Skills.ActiveSkill skillA = new Skills.ActiveSkill(skillName, this, type);
                SkillSystem.AddSkill(skillA, skillName);

                skillName = "DaemonNexusTowerSkillOnDeath";
                type = rootScene.SkillManager.SkillDataDictionary[skillName].SkillSlotType;
                Skills.ActiveSkill skillOnDeath = new Skills.ActiveSkill(skillName, this, type);
                SkillSystem.AddSkill(skillOnDeath, skillName);
            }

			// Overwrite physic object radius
			PhysicObjectRadius = StatProperties.GetStat(StatType.PhysicsRadius);
		}


		#endregion



		/// <summary>
		/// Updates the countdown.
		/// </summary>
		public override void UpdateCountdown()
		{
			// Keeps the base countdown, unlike inhibitors, which disable it.
			base.UpdateCountdown();
        }



		protected override void CeremonialSuicide()
		{
			// Replaces the base suicide: the nexus advances and loses its shield instead of dying
			// when its countdown runs out.
			AdvanceToFront(0);
			DeactivateShield();
		}



		/// <summary>
		/// Left empty so the nexus never enters weakened mode.
		/// </summary>
		protected override void HandleWeakenedMode()
		{
        }



		public override void OnDeathDirect(BaseUnit killer, Damage damage, bool silent = false)
		{
			// Base death handling first, then the camera focuses on the fallen nexus.
			base.OnDeathDirect(killer, damage, silent);

			// Switch camera 
            SoulcraftCamera camera = BaseCamera.Current as SoulcraftCamera;

            if (camera != null)
			{
                camera.TargetObject = this;
			}
		}


        protected override void SetGameModeMultipliers()
        {
            if (ParentLevel == null || ParentLevel.GameMode == null || ParentLevel.GameMode.GameModeSettings == null)
                return;

            // One is subtracted from each factor to get an added multiplier, e.g. a factor of 2
            // adds 1, doubling health; a factor of 1 adds nothing.
            StatProperties.AddStatMultiplier(StatType.Health, ((ParentLevel.GameMode.GameModeSettings.GetStat(GameModeScaleProperties.NexusHealthMultiplier)) - 1));
            StatProperties.AddStatMultiplier(StatType.Damage, ((ParentLevel.GameMode.GameModeSettings.GetStat(GameModeScaleProperties.NexusDamageMultiplier)) - 1));
            StatProperties.AddStatMultiplier(StatType.Energy, ((ParentLevel.GameMode.GameModeSettings.GetStat(GameModeScaleProperties.NexusEnergyMultiplier)) - 1));
        }


        protected override void PlayDestructionAnnouncer(bool wasEnemy)
        {
            // Losing the nexus ends the match, so this plays victory or defeat.
            Sound.Play((wasEnemy) ? "Victory" : "Defeat");
        }



        public override void GetDefaultValues(string setName)
        {
            // The passed name is ignored, so defaults always come from the nexus entry.
            base.GetDefaultValues("DaemonNexusTower");
        }


		#region Timer panel handling


		/// <summary>
		/// Check if the timer should be shown or not.
		/// </summary>
		protected override void CheckDefenseTimePanelVisibility()
		{
			// for nexus turrets, never show timer panels
		}


		#endregion
	}
}
