/*
 * Displays a support card whose headline and picture depend on the donation page state. Setting
 * State before the content is loaded only records the state and raises a flag. The next Draw then
 * loads the content, assigns references, reapplies the state through the setter and makes the card
 * visible. AssignReferences treats a missing TopLabel as content not loaded and stops, so a null
 * topLabel is the test used in both places.
 */
namespace SoulcraftArena.UI.Cards
{
    using Delta.UserInterface.Controls;
    using Delta.UserInterface.I18n;
    using Delta.Utilities;
    using Delta.Utilities.Helpers.Preloading;

    using static SoulcraftArena.UI.Scenes.Pages.MainPages.DonationPage;

    [UICache]
    public class DonationCard : Panel
    {
        private DonationPageState state;

        /// <summary>
        /// Set by the State setter when TopLabel has not been assigned, and cleared by Draw.
        /// </summary>
        private bool rememberToCheckIfLoaded;

        private Label topLabel;

        private Label monthLabel;

        private Label highLabel;

        private ProgressBar progressBar;

        private Panel picturePanel;

        public DonationPageState State
        {
            get
            {
                return this.state;
            }

            set
            {
                this.state = value;
                if (this.topLabel == null)
                {
                    this.rememberToCheckIfLoaded = true;
                }

                // Default and Donate share the same look; Donate differs only in data, and the
                // progress panel stays hidden.
                switch (this.state)
                {
                    case DonationPageState.Default:
                    case DonationPageState.Donate:
                        if (this.topLabel != null)
                        {
                            this.topLabel.Text = Localization.Get("button_support");
                        }

                        if (this.picturePanel != null)
                        {
                            this.picturePanel.DefaultMaterial.Name = "LargepicDonate";
                        }

                        break;
                    // Thank swaps in the thank-you headline and a different large picture; any
                    // other state value leaves the label and picture as they were.
                    case DonationPageState.Thank:
                        if (this.topLabel != null)
                        {
                            this.topLabel.Text = Localization.Get("info_thank_you");
                        }

                        if (this.picturePanel != null)
                        {
                            this.picturePanel.DefaultMaterial.Name = "LargepicCredits";
                        }

                        break;
                }
            }
        }

        public DonationCard()
            : this(false)
        {
        }

        public DonationCard(bool constructFromContent)
            : base(constructFromContent)
        {
            this.contentName = "VoteInfoCard";
        }

        public override void AssignReferences()
        {
            base.AssignReferences();
            this.topLabel = this.GetChild<Label>("TopLabel", true);
            if (this.topLabel == null)
            {
                return;
            }

            this.monthLabel = this.GetChild<Label>("MonthLabel", true);
            this.highLabel = this.GetChild<Label>("HighLabel", true);
            this.progressBar = this.GetChild<ProgressBar>("ProgressBar", true);
            this.picturePanel = this.GetChild<Panel>("PicturePanel", true);
            // The progress panel is hidden whenever the content is found.
            var progressPanel = this.GetChild<Panel>("ProgressPanel", true);
            if (progressPanel != null)
            {
                progressPanel.Visible = false;
            }
        }

        public void UpdateDonationData()
        {
        }

        public override void Draw()
        {
            if (this.rememberToCheckIfLoaded)
            {
                if (this.topLabel == null)
                {
                    this.Load();

                    this.AssignReferences();
                    // Reapplying the stored state fills in the text and picture now that the
                    // children exist.
                    this.State = this.state;

                    this.Visible = true;
                }

                // The flag is cleared even if loading still found no TopLabel. The setter call
                // above would have raised it again, so the load is tried once per State assignment
                // rather than on every frame.
                this.rememberToCheckIfLoaded = false;
            }

            base.Draw();
        }
    }
}
