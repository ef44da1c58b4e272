/*
 * Shows a panel holding a team label and a second label, and the visibility of both follows the
 * ShowLabels flag.
 */
namespace SoulcraftArena.UI.Cards
{
    using Delta.UserInterface.Base;
    using Delta.UserInterface.Controls;
    using Delta.UserInterface.LayoutProperties;
    using Delta.Utilities.Helpers.Preloading;

    [UICache]
    public class CreditsInfoCard : Panel
    {
        private bool showLabels;

        private Label teamLabel;

        private Label hosLabel;

        public bool ShowLabels
        {
            get
            {
                return this.showLabels;
            }

            // The flag is stored even while the labels are not yet assigned, and the setter only
            // changes labels that AssignReferences has already found.
            set
            {
                this.showLabels = value;
                if (this.teamLabel != null)
                {
                    this.teamLabel.Visible = this.showLabels;
                }

                if (this.hosLabel != null)
                {
                    this.hosLabel.Visible = this.showLabels;
                }
            }
        }

        public CreditsInfoCard()
            : this(false)
        {
        }

        public CreditsInfoCard(bool constructFromContent)
            : base(constructFromContent)
        {
            this.contentName = "CreditsCard";
            this.HandleInput = true;
            // This runs before any child lookup, so at this point only the stored flag becomes
            // true.
            this.ShowLabels = true;
        }

        public override void AssignReferences()
        {
            base.AssignReferences();
            this.teamLabel = this.GetChild<Label>("TeamLabel", true);
            this.hosLabel = this.GetChild<Label>("HoSLabel", true);
        }
    }
}
