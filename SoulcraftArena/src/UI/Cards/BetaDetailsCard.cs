using Delta.UserInterface;
using Delta.UserInterface.Controls;
using Delta.UserInterface.LayoutProperties;
using Delta.Utilities.Helpers.Preloading;

namespace SoulcraftArena.UI.Cards
{
    [UICache]
    public class BetaDetailsCard : Panel
    {
        /// <summary>
        /// Title of the skill
        /// </summary>
        public string Title
        {
            get
            {
                if (skillNameLabel != null)
                {
                    return skillNameLabel.Text;
                }

                return "";
            }
            set
            {
                if (skillNameLabel != null)
                {
                    skillNameLabel.Text = value;
                }
            }
        }

        /// <summary>
        /// Long description of the skill.
        /// </summary>
        public string Description
        {
            get
            {
                if (descriptionLabel != null)
                {
                    return descriptionLabel.Text;
                }

                return "";
            }
            set
            {
                if (descriptionLabel != null)
                {
                    descriptionLabel.Text = value;
                }
            }
        }

        #region UI References
        private Label skillNameLabel;
        private Label descriptionLabel;
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="BetaDetailsCard" /> class.
        /// </summary>
        public BetaDetailsCard() : this(false)
        {
            // Nothing to do.
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BetaDetailsCard" /> class.
        /// </summary>
        /// <param name="constructFromContent">If set to<c>true</c> [construct from content].</param>
        public BetaDetailsCard(bool constructFromContent) : base(constructFromContent)
        {
            // Reuses the active skill layout, so the skill name label serves as the beta headline.
            contentName = "ActiveSkillCard";
        }

        public override void AssignReferences()
        {
            base.AssignReferences();

            // Cancel display of the skill name
            Label preSkillNameLabel = GetChild<Label>("SkillLabel", true);
            skillNameLabel = GetChild<Label>("SkillNameLabel", true);
            descriptionLabel = GetChild<Label>("DescriptionLabel", true);
            preSkillNameLabel.Visible = false;
            skillNameLabel.Visible = true;
            // The leading # appears to be how the label marks text as a localization key rather
            // than literal text.
            skillNameLabel.Text = "#beta_headline";
            descriptionLabel.Visible = true;
            descriptionLabel.Text = "#beta_text";
            // The bottom margin of -0.1 stretches the description's text area beyond its default
            // extent, presumably to fit the longer beta text.
            descriptionLabel.TextMargin = new Margin(0.002929688f, 0.0f, -0.012929688f, -0.1f);
        }
    }
}
