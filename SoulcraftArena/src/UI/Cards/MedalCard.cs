/*
 * Shows the player's medal league, skill name, monthly reward, top-percentage text and progress
 * toward the next medal, and refreshes them whenever the card is made visible. AssignReferences
 * binds the named children and writes a fixed reward amount for each medal. The Visible setter
 * then calls UpdateAccountInfo, which reads Program.RootScene.UserInfo and sets the materials,
 * texts and visibility for its MedalCategory. Below Diamond, each tier shows its own medal beside
 * the next one with a progress bar between them. Diamond hides that group.
 */
#pragma warning disable 

using System;

using Delta.UserInterface.Controls;

using Delta.UserInterface;
using Delta.UserInterface.I18n;
using Delta.UserInterface.LayoutProperties;

using Delta.Utilities.Helpers.Preloading;

using SoulcraftArena.Multiplayer.Medals;
using SoulcraftArena.UI.Scenes;

namespace SoulcraftArena.UI.Cards
{
    [UICache]
    public class MedalCard : Panel
    {
        private Label skillLabel, leagueLabel, topLabel, improveLabel;

        private ProgressBar medalProgress;

        private Panel medalProgressBar;

        private Panel oldMedal, newMedal;

        /// <summary>
        /// Making the card visible re-reads the account data, so the medal view matches the current
        /// UserInfo each time it appears; hiding it does nothing extra.
        /// </summary>
        public override bool Visible
        {
            set
            {
                base.Visible = value;
                if (value)
                {
                    this.UpdateAccountInfo();
                }
            }
            get
            {
                return base.Visible;
            }
        }

        #region Constructor
        public MedalCard() : this(false) { }
        public MedalCard(bool constructFromContent) : base(constructFromContent)
        {
            this.contentName = "MedalCard";
        }
        #endregion Constructor

        #region Logic
        public override void AssignReferences()
        {
            base.AssignReferences();
            this.skillLabel = this.GetChild<Label>("SkillLabel", true);
            this.leagueLabel = this.GetChild<Label>("LeaugeLabel", true);
            this.topLabel = this.GetChild<Label>("TopLabel", true);
            this.improveLabel = this.GetChild<Label>("ImproveLabel", true);

            this.medalProgressBar = this.GetChild<Panel>("MedalProgressBar", true);
            this.medalProgress = this.GetChild<ProgressBar>("MedalProgress", true);

            this.oldMedal = this.GetChild<Panel>("OldMedal", true);
            this.newMedal = this.GetChild<Panel>("NewMedal", true);

            // These amounts repeat the monthly reward texts that UpdateAccountInfo sets for Bronze
            // through Diamond, so a change to one needs the same change to the other.
            this.GetChild<Label>("BronzeLabel", true).Text = "100";
            this.GetChild<Label>("SilverLabel", true).Text = "150";
            this.GetChild<Label>("GoldLabel", true).Text = "200";
            this.GetChild<Label>("PlatinumLabel", true).Text = "300";
            this.GetChild<Label>("DiamondLabel", true).Text = "500";
        }

        private void UpdateAccountInfo()
        {
            RootScene rootScene = Program.RootScene;
            // Visible can be set before AssignReferences has bound the labels; leagueLabel stands
            // in for all of them, and the method stops early.
            if (this.leagueLabel == null)
                return;

            // The margin is reset on every refresh, so it is the same whatever tier was shown
            // before.
            this.improveLabel.Margin = new Margin(0, 0, 0, 0.05f);

            // Each tier sets the league material, the localized skill name from account_skill_0 to
            // account_skill_5, and its reward text. The top-percentage text drops 10 points per
            // tier, from 50 % for Bronze to 10 % for Diamond.
            switch (rootScene.UserInfo.Medal)
            {
                // Iron is the lowest tier: it clears the league text, hides the top label and
                // shows Bronze as the next medal.
                case MedalCategory.Iron:
                    this.leagueLabel.DefaultMaterial.Name = "SkillMedalNormal";
                    this.leagueLabel.Text = "";
                    this.skillLabel.Text = Localization.Get("account_skill",  Localization.Get("account_skill_0"));
                    this.topLabel.Visible = false;
                    this.improveLabel.Visible = true;
                    // This text is a literal string rather than a Localization.Get lookup like the
                    // other texts.
                    this.improveLabel.Text = "Rank up skill to get Monthly Gold Reward";

                    this.medalProgressBar.Visible = true;
                    this.oldMedal.Visible = true;
                    this.newMedal.Visible = true;

                    this.oldMedal.DefaultMaterial.Name = "SkillMedalNormal";
                    this.newMedal.DefaultMaterial.Name = "SkillMedalBronze";

                    
                    break;

                case MedalCategory.Bronze:
                    this.leagueLabel.DefaultMaterial.Name = "SkillMedalBronze";
                    this.skillLabel.Text = Localization.Get("account_skill", Localization.Get("account_skill_1"));
                    this.improveLabel.Visible = true;
                    this.improveLabel.Text = "Monthly Gold Reward: 100";
                    this.topLabel.Visible = true;
                    this.topLabel.Text = Localization.Get("account_skill_percent_desc", "50 %");

                    this.medalProgressBar.Visible = true;
                    this.oldMedal.Visible = true;
                    this.newMedal.Visible = true;

                    this.oldMedal.DefaultMaterial.Name = "SkillMedalBronze";
                    this.newMedal.DefaultMaterial.Name = "SkillMedalSilver";
                    break;

                case MedalCategory.Silver:
                    this.leagueLabel.DefaultMaterial.Name = "SkillMedalSilver";
                    this.skillLabel.Text = Localization.Get("account_skill", Localization.Get("account_skill_2"));
                    this.improveLabel.Visible = true;
                    this.improveLabel.Text = "Monthly Gold Reward: 150";
                    this.topLabel.Visible = true;
                    this.topLabel.Text = Localization.Get("account_skill_percent_desc", "40 %");

                    this.medalProgressBar.Visible = true;
                    this.oldMedal.Visible = true;
                    this.newMedal.Visible = true;

                    this.oldMedal.DefaultMaterial.Name = "SkillMedalSilver";
                    this.newMedal.DefaultMaterial.Name = "SkillMedalGold";
                    break;

                case MedalCategory.Gold:
                    this.leagueLabel.DefaultMaterial.Name = "SkillMedalGold";
                    this.skillLabel.Text = Localization.Get("account_skill", Localization.Get("account_skill_3"));
                    this.improveLabel.Visible = true;
                    this.improveLabel.Text = "Monthly Gold Reward: 200";
                    this.topLabel.Visible = true;
                    this.topLabel.Text = Localization.Get("account_skill_percent_desc", "30 %");

                    this.medalProgressBar.Visible = true;
                    this.oldMedal.Visible = true;
                    this.newMedal.Visible = true;

                    this.oldMedal.DefaultMaterial.Name = "SkillMedalGold";
                    this.newMedal.DefaultMaterial.Name = "SkillMedalPlatinum";
                    break;

                case MedalCategory.Platinum:
                    this.leagueLabel.DefaultMaterial.Name = "SkillMedalPlatinum";
                    this.skillLabel.Text = Localization.Get("account_skill", Localization.Get("account_skill_4"));
                    this.improveLabel.Visible = true;
                    this.improveLabel.Text = "Monthly Gold Reward: 300";
                    this.topLabel.Visible = true;
                    this.topLabel.Text = Localization.Get("account_skill_percent_desc", "20 %");

                    this.medalProgressBar.Visible = true;
                    this.oldMedal.Visible = true;
                    this.newMedal.Visible = true;

                    this.oldMedal.DefaultMaterial.Name = "SkillMedalPlatinum";
                    this.newMedal.DefaultMaterial.Name = "SkillMedalDiamond";
                    break;

                // Diamond has no next medal, so the progress bar and the old and new medal panels
                // are hidden.
                case MedalCategory.Diamond:
                    this.leagueLabel.DefaultMaterial.Name = "SkillMedalDiamond";
                    this.skillLabel.Text = Localization.Get("account_skill", Localization.Get("account_skill_5"));
                    this.improveLabel.Visible = true;
                    this.improveLabel.Text = "Monthly Gold Reward: 500";
                    this.topLabel.Visible = true;
                    this.topLabel.Text = Localization.Get("account_skill_percent_desc", "10 %");

                    this.medalProgressBar.Visible = false;
                    this.oldMedal.Visible = false;
                    this.newMedal.Visible = false;
                    break;
                // An unlisted category leaves every label as the previous refresh set it; only the
                // margin and the progress are updated.
                default:
                    break;
            }

            // The cast happens before the division, so the fraction is kept: 45 percent becomes a
            // progress of 0.45.
            if (this.medalProgress != null)
                this.medalProgress.Progress = (float)rootScene.UserInfo.PercentToNextMedal / 100F;
        }
        #endregion Logic
    }
}
