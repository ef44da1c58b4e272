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
	/// The poor units that are too stupid to protect their own master are referred to as the Seraphims. 
	/// They have little intelligence but are granted insane power, 
	/// their only purpose remaining: To protect the mighty Firstborn God from harm.
	/// </summary>
	[Preserve(AllMembers = true)]
	public class AngelNexusTower : AngelTower
	{
		protected override string outOfCombatEffectName
		{
			get { return "AngelTowerManaRegEffect"; }
		}

		public override string PortraitTextureName
		{
			get
			{
                return "IngameblockBuildingAngelTowerBase";
			}
		}

		#region Constructors



		/// <summary>
		/// Initializes a new instance of the <see cref="AngelNexusTower"/> class.
		/// </summary>
		public AngelNexusTower()
			: this(Vector.Zero, Vector.Zero)
		{
		}



		/// <summary>
		/// Initializes a new instance of the <see cref="AngelNexusTower"/> class.
		/// </summary>
		/// <param name="setPosition">Position of the unit.</param>
		public AngelNexusTower(Vector setPosition)
			: this(setPosition, Vector.Zero)
		{
		}



		/// <summary>
		/// Initializes a new instance of the <see cref="AngelNexusTower"/> class.
		/// </summary>
		/// <param name="setPosition">Position of the unit.</param>
		/// <param name="setOrientation">Orientation of the unit.</param>
		public AngelNexusTower(Vector setPosition, Vector setOrientation)
			: base("AngelTower", setPosition, setOrientation)
		{

            // Skills are only attached when a root scene exists; without one the nexus carries
            // just the skills added by the AngelTower constructor, which runs first.
            RootScene rootScene = Program.RootScene;

            if (rootScene != null)
            {
                string skillName = "AngelNexusTowerSkillA";
                // The dictionary indexer throws if the skill name is missing from the loaded skill
                // data, so this name must match a data entry exactly.
                SkillSlotType type = rootScene.SkillManager.SkillDataDictionary[skillName].SkillSlotType;
                Skills.ActiveSkill skillA = new Skills.ActiveSkill(skillName, this, type);
                SkillSystem.AddSkill(skillA, skillName);

                skillName = "AngelNexusTowerSkillOnDeath";
                type = rootScene.SkillManager.SkillDataDictionary[skillName].SkillSlotType;
                Skills.ActiveSkill skillOnDeath = new Skills.ActiveSkill(skillName, this, type);
                SkillSystem.AddSkill(skillOnDeath, skillName);
            }

			// Overwrite physic object radius
			PhysicObjectRadius = StatProperties.GetStat(StatType.PhysicsRadius);
		}


		#endregion



		protected override void CeremonialSuicide()
		{
			// Overrides the base suicide: the nexus is not killed when its countdown runs out, it
			// only leaves the weakened state by advancing and dropping its shield.
			AdvanceToFront(0);
			DeactivateShield();
		}



		/// <summary>
		/// Left empty so the nexus never enters the weakened behaviour that other towers use.
		/// </summary>
		protected override void HandleWeakenedMode()
		{
        }



		public override void OnDeathDirect(BaseUnit killer, Damage damage, bool silent = false)
		{
			// The base death handling runs first, then the camera is pointed at the destroyed
			// nexus so the end of the match is shown on it.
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

            // GetStat returns a factor, and one is subtracted to turn it into an added multiplier,
            // e.g. a factor of 1.5 adds 0.5, which is 50% more health; a factor of 1 adds nothing.
            StatProperties.AddStatMultiplier(StatType.Health, ((ParentLevel.GameMode.GameModeSettings.GetStat(GameModeScaleProperties.NexusHealthMultiplier)) - 1));
            StatProperties.AddStatMultiplier(StatType.Damage, ((ParentLevel.GameMode.GameModeSettings.GetStat(GameModeScaleProperties.NexusDamageMultiplier)) - 1));
            StatProperties.AddStatMultiplier(StatType.Energy, ((ParentLevel.GameMode.GameModeSettings.GetStat(GameModeScaleProperties.NexusEnergyMultiplier)) - 1));
        }


        protected override void PlayDestructionAnnouncer(bool wasEnemy)
        {
            // Losing the nexus ends the match, so the announcer plays victory or defeat instead of
            // a building-lost line.
            Sound.Play((wasEnemy) ? "Victory" : "Defeat");
        }



        public override void GetDefaultValues(string setName)
        {
            // The passed name is ignored, so defaults always come from the nexus entry and not the
            // shared "AngelTower" unit name.
            base.GetDefaultValues("AngelNexusTower");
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
