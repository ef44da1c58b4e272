/*
 * Top HUD panel loaded from HudTop content that shows the gold amount, a version number and a row
 * of control hint icons, with input turned off for it. AssignReferences finds these children by
 * name and shifts two hint margins. InitializeCustomElements then writes the version text. The
 * hint panels are public so the desktop and phone layouts can show, hide or retexture them.
 */
using Delta.Rendering;
using Delta.Utilities;
using Delta;
using Delta.UserInterface.Base;
using Delta.UserInterface.Controls;
using Delta.UserInterface.Base.TextEditor;
using Delta.UserInterface.Layouts;

namespace SoulcraftArena.UI.InGame.UILayout
{
    [HideFromEditor]
    public class InfoPanel : Panel
    {
        public Panel ControlHintsPanel = null;

        public Panel ItemsHintPanel = null;
        public Panel StatsHintPanel = null;
        public Panel OptionsHintPanel = null;
        public Panel EmotesHintPanel = null;
        public Panel SkillsHintPanel = null;

        public Label GoldLabel = null;

        private string goldText;
        /// <summary>
        /// GoldText can be set before GoldLabel is found. The value is then stored but only reaches
        /// the label on a later set.
        /// </summary>
        public string GoldText
        {
            get { return goldText; }
            set
            {
                goldText = value;
                if (GoldLabel != null)
                    GoldLabel.Text = goldText;
            }
        }

        private Label versionLabel;
        public InfoPanel()
            : this(false)
        {
           
        }
        public InfoPanel(bool constructFromContent)
            : base(constructFromContent)
        {
            contentName = "HudTop";
        }

        public override void AssignReferences()
        {
            base.AssignReferences();

            versionLabel = GetChild<Label>("VersionLabel", true);

            GoldLabel = GetChild<Label>("GoldLabel", true);

            // The panel and its hint row are set to neither handle nor take input.
            this.HandleInput = false;
            this.IgnoreInput = true;

            ControlHintsPanel = GetChild<Panel>("ControllerHelperPanel");
            ControlHintsPanel.HandleInput = false;
            ControlHintsPanel.IgnoreInput = true;

            ItemsHintPanel = ControlHintsPanel.GetChild<Panel>("ShopKey");
            // Moves the shop hint 0.005 to the right and sets its right and bottom margins to
            // zero.
            ItemsHintPanel.Margin = new Delta.UserInterface.LayoutProperties.Margin(ItemsHintPanel.Margin.Left + 0.005f, ItemsHintPanel.Margin.Top, 0.0f, 0.0f);
            StatsHintPanel = ControlHintsPanel.GetChild<Panel>("StatsKey");
            OptionsHintPanel = ControlHintsPanel.GetChild<Panel>("OptionsKey");
            EmotesHintPanel = ControlHintsPanel.GetChild<Panel>("ChatKey");
            SkillsHintPanel = ControlHintsPanel.GetChild<Panel>("SkillKey");
            // Moves the skills hint 0.005 to the left and grows its right margin by the same
            // amount, so its width is kept; only the bottom margin is set to zero.
            SkillsHintPanel.Margin = new Delta.UserInterface.LayoutProperties.Margin(SkillsHintPanel.Margin.Left - 0.005f, SkillsHintPanel.Margin.Top, SkillsHintPanel.Margin.Right + 0.005f, 0.0f);
        }

        public override void InitializeCustomElements()
        {
            base.InitializeCustomElements();

            if (versionLabel != null)
            {
                var version = SoulcraftVersionInfo.SoulcraftVersion.CurrentVersion;
                // Shows Major.Minor.Build, for example 1.2.30; the revision part is left out.
                versionLabel.Text = version.Major + "." + version.Minor + "." + version.Build;
            }
        }
    }
}
