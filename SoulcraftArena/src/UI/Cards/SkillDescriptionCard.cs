/*
 * Shows the current hero's skill at SkillIndex: its name, its number and its description, plus
 * three panels that each show the skill icon and up to three stat name and value pairs.
 * UpdatePageContent builds an ActiveSkill from the skill name and keeps it until the hero's skill
 * at that index changes. It then fills the labels wired up by AssignReferences, which must run
 * first. Panel i shows values from GetPreformattedValue(i, 1), so the three panels differ only in
 * that first argument.
 */
using Delta.UserInterface.Base; // BaseElement
using Delta.UserInterface.Controls; // Panel, Label
using Delta.UserInterface.I18n; // Localization
using Delta.Utilities.Helpers.Preloading; // UICacheAttribute
using SoulcraftArena.Skills; // ActiveSkill


namespace SoulcraftArena.UI.Cards
{
	[UICache]
    public class SkillDescriptionCard : Panel
	{
		/// <summary>
		/// A negative value makes UpdatePageContent do nothing. The default of 0 shows the first
		/// skill.
		/// </summary>
		public int SkillIndex;


        public SkillDescriptionCard() : this(false) { }

		public SkillDescriptionCard(bool constructFromContent)
			: base(constructFromContent)
		{
			contentName = "SkillInfoCard";
			skillCache = null;
			// Three panels with three stat rows each. The loops use these lengths, so the layout
			// needs SkillPanelA to C with attributes 1 to 3.
			skilliconPanels = new Panel[3];
			skillAttributeNameLabels = new Label[3][];
			skillAttributeNumberLabels = new Label[3][];
			for (int i = 0; i < skillAttributeNameLabels.Length; i++)
			{
				skillAttributeNameLabels[i] = new Label[3];
				skillAttributeNumberLabels[i] = new Label[3];
			}
		}

		public void UpdatePageContent()
		{
			Equipment.HeroData hero = Program.RootScene.CharacterData.HeroData;
			if (SkillIndex < 0)
			{
				return;
			}

			// The cache is compared by skill name and rebuilt when it is missing or the hero's
			// skill at this index differs.
			if (skillCache == null || !skillCache.Name.Equals(hero.SkillList[SkillIndex]))
			{
				// Index 0, 1 and 2 map to First, Second and Third. Any other index, such as 3,
				// maps to Fourth.
				Skills.SkillSlotType slotType = SkillIndex == 0 ? SkillSlotType.First : SkillIndex == 1 ? SkillSlotType.Second : SkillIndex == 2 ? SkillSlotType.Third : SkillSlotType.Fourth;
				skillCache = new ActiveSkill(hero.SkillList[SkillIndex], null, slotType);
			}

			if (skillCache == null)
			{
				return;
			}

			for (int i = 0; i < skillAttributeNameLabels.Length; i++)
			{
				skilliconPanels[i].DefaultMaterial.Name = skillCache.MaterialName;
				for (int j = 0; j < skillAttributeNameLabels[i].Length; j++)
				{
					// Rows past the number of shown stats are hidden. With two stats, the third
					// row of every panel is hidden, and with more than three stats only the first
					// three appear.
					if (j < skillCache.ShownStatList.Count)
					{
						skillAttributeNameLabels[i][j].Visible = true;
						skillAttributeNumberLabels[i][j].Visible = true;
						skillAttributeNameLabels[i][j].Text = skillCache.ShownStatList[j].ShownName;
						skillAttributeNumberLabels[i][j].Text = skillCache.ShownStatList[j].GetPreformattedValue(i, 1);
					}
					else
					{
						skillAttributeNameLabels[i][j].Visible = false;
						skillAttributeNumberLabels[i][j].Visible = false;
					}
				}
			}

			skillNameLabel.Text = Localization.Get(skillCache.Name);
			// Displayed as one-based, so SkillIndex 0 shows as skill 1.
			skillNumberLabel.Text = Localization.Get("skill_skill") + " " + (SkillIndex + 1);
			skillDescriptionLabel.Text = Localization.Get(skillCache.Description);
		}

		public override void AssignReferences()
		{
			base.AssignReferences();
			skillNameLabel = GetChild<Label>("SkillNameLabel");
			skillDescriptionLabel = GetChild<Label>("SkillDescription");
			skillNumberLabel = GetChild<Label>("SkillNumberLabel");

			Panel skillPanelA = GetChild<Panel>("SkillPanelA");
			// The icon is looked up on the card itself, while the attribute labels are looked up
			// inside the panel.
			skilliconPanels[0] = GetChild<Panel>("SkillIconA", true);
			for (int i = 0; i < skillAttributeNameLabels[0].Length; i++)
			{
				int j = i + 1;
				// Child names are one-based with the panel letter as suffix. For example, i = 0 in
				// panel A gives AttributeName1A and AttributeNumber1A.
				skillAttributeNameLabels[0][i] = skillPanelA.GetChild<Label>("AttributeName" + j + "A");
				skillAttributeNumberLabels[0][i] = skillPanelA.GetChild<Label>("AttributeNumber" + j + "A");
			}

			Panel skillPanelB = GetChild<Panel>("SkillPanelB");
			skilliconPanels[1] = GetChild<Panel>("SkillIconB", true);
			for (int i = 0; i < skillAttributeNameLabels[1].Length; i++)
			{
				int j = i + 1;
				skillAttributeNameLabels[1][i] = skillPanelB.GetChild<Label>("AttributeName" + j + "B");
				skillAttributeNumberLabels[1][i] = skillPanelB.GetChild<Label>("AttributeNumber" + j + "B");
			}

			Panel skillPanelC = GetChild<Panel>("SkillPanelC");
			skilliconPanels[2] = GetChild<Panel>("SkillIconC", true);
			for (int i = 0; i < skillAttributeNameLabels[2].Length; i++)
			{
				int j = i + 1;
				skillAttributeNameLabels[2][i] = skillPanelC.GetChild<Label>("AttributeName" + j + "C");
				skillAttributeNumberLabels[2][i] = skillPanelC.GetChild<Label>("AttributeNumber" + j + "C");
			}
		}

		private Label skillNameLabel;

		private Label skillDescriptionLabel;

		private Label skillNumberLabel;

		private Panel[] skilliconPanels;

		private Label[][] skillAttributeNameLabels;

		private Label[][] skillAttributeNumberLabels;

		private ActiveSkill skillCache;
	}
}
