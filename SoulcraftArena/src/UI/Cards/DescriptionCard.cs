/*
 * Wraps a content-loaded panel and exposes its description label's text as DescriptionText; the
 * credits card builds on this layout.
 */
namespace SoulcraftArena.UI.Cards
{
    using Delta.UserInterface.Controls;
    using Delta.Utilities.Helpers.Preloading;

    [UICache]
    public class DescriptionCard : Panel
    {
        private Label descriptionLabel;

        /// <summary>
        /// Both accessors use the label directly, so AssignReferences must have run first.
        /// </summary>
        public string DescriptionText
        {
            get
            {
                return this.descriptionLabel.Text;
            }

            set
            {
                this.descriptionLabel.Text = value;
            }
        }

        public DescriptionCard()
            : this(false)
        {
        }

        public DescriptionCard(bool constructFromContent)
            : base(constructFromContent)
        {
            this.contentName = "DescriptionCard";
        }

        public override void AssignReferences()
        {
            base.AssignReferences();
            this.descriptionLabel = this.GetChild<Label>("DescriptionLabel", true);
        }
    }
}
