/*
 * Fills a hero info card from Program.RootScene.CharacterData with labels for the hero's role,
 * name, level progress, skin and description. It also sets five stat indicators by switching each
 * panel's material name. UpdatePageContent depends on the labels and panels that AssignReferences
 * looks up.
 */
using SoulcraftArena.Equipment;
using Delta.UserInterface.Controls;
using Delta.Utilities.Helpers.Preloading;

namespace SoulcraftArena.UI.Cards
{
	[UICache]
	public class HeroDetailsCard : Panel
	{
		private Label topLabel;
		private Label middleLabel;
		private Label bottomLabel;
		private Label descriptionLabel;
		private Panel damageIndicatorPanel;
		private Panel defenseIndicatorPanel;
		private Panel movementIndicatorPanel;
		private Panel utilityIndicatorPanel;
		private Panel difficultyIndicatorPanel;

		public HeroDetailsCard()
		  : this(false)
		{
		}

		public HeroDetailsCard(bool constructFromContent)
		  : base(constructFromContent)
		{
			contentName = "HeroinfoCard";
		}

		public override void AssignReferences()
		{
			base.AssignReferences();

			topLabel = GetChild<Label>("TopLabel", true);
			middleLabel = GetChild<Label>("MiddleLabel", true);
			bottomLabel = GetChild<Label>("BottomLabel", true);
			descriptionLabel = GetChild<Label>("DescriptionLabel", true);

			damageIndicatorPanel = GetChild<Panel>("DamageIndicator", true);
			defenseIndicatorPanel = GetChild<Panel>("DefenseIndicator", true);
			movementIndicatorPanel = GetChild<Panel>("MovementIndicator", true);
			utilityIndicatorPanel = GetChild<Panel>("UtilityIndicator", true);
			difficultyIndicatorPanel = GetChild<Panel>("DifficultyIndicator", true);
		}

		public void UpdatePageContent()
		{
			HeroData data = Program.RootScene.CharacterData.HeroData;
			SkinData skinData = Program.RootScene.CharacterData.SkinData;

			topLabel.Text = Delta.UserInterface.I18n.Localization.Get(data.HeroFunctionalName);

			// Built as localized name, level in parentheses, then "+" and the next-level
			// percentage, for example "Name (5) +40%".
			middleLabel.Text = Delta.UserInterface.I18n.Localization.Get(data.NameLocaIdentifier) + " (" + Program.RootScene.CharacterData.HeroLevelDisplay + ") +" +Program.RootScene.CharacterData.NextHeroLevelPercentage + "%";
			// With no skin data, the "default_skin" key is localized instead.
			bottomLabel.Text = Delta.UserInterface.I18n.Localization.Get((skinData != null) ? skinData.NameLocaIdentifier : "default_skin");

			descriptionLabel.Text = Delta.UserInterface.I18n.Localization.Get(data.HeroDescription);

			// Without StatsInfo, all five indicators use the material for a value of 0.
			if (data.StatsInfo != null)
			{
				damageIndicatorPanel.DefaultMaterial.Name = GetIndicatorMaterialName(data.StatsInfo.Damage);
				defenseIndicatorPanel.DefaultMaterial.Name = GetIndicatorMaterialName(data.StatsInfo.Defense);
				movementIndicatorPanel.DefaultMaterial.Name = GetIndicatorMaterialName(data.StatsInfo.Movement);
				utilityIndicatorPanel.DefaultMaterial.Name = GetIndicatorMaterialName(data.StatsInfo.Utility);
				difficultyIndicatorPanel.DefaultMaterial.Name = GetIndicatorMaterialName(data.StatsInfo.Difficulty);
			}
			else
			{
				damageIndicatorPanel.DefaultMaterial.Name = GetIndicatorMaterialName(0);
				defenseIndicatorPanel.DefaultMaterial.Name = GetIndicatorMaterialName(0);
				movementIndicatorPanel.DefaultMaterial.Name = GetIndicatorMaterialName(0);
				utilityIndicatorPanel.DefaultMaterial.Name = GetIndicatorMaterialName(0);
				difficultyIndicatorPanel.DefaultMaterial.Name = GetIndicatorMaterialName(0);
			}
		}

		/// <summary>
		/// Maps stat values 1 to 4 to their indicator materials; 0, negatives and anything above 4
		/// return an empty name.
		/// </summary>
		private string GetIndicatorMaterialName(int infoValue)
		{
			switch (infoValue)
			{
				case 1:
					return "HeroStatIndicatorOne";
				case 2:
					return "HeroStatIndicatorTwo";
				case 3:
					return "HeroStatIndicatorThree";
				case 4:
					return "HeroStatIndicatorFour";
				default:
					return "";
			}
		}
	}
}
