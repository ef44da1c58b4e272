/*
 * Builds a scrolling credits list on top of the description card layout. AssignReferences hides
 * the inherited description label and finds or creates a vertical scroll panel. AddImage, AddTitle
 * and AddText then append controls to that panel in call order. Velocity, ScrollValue,
 * ContentCount and MaxScrollValue forward to the scroll panel and fall back to zero while it is
 * not yet assigned, so callers can poll them early. Reset and the Add methods have no such guard
 * and need AssignReferences to have run.
 */
namespace SoulcraftArena.UI.Cards
{
    using Delta.UserInterface.Base;
    using Delta.UserInterface.Controls;
    using Delta.UserInterface.LayoutProperties;
    using Delta.UserInterface.Materials;
    using Delta.Utilities.Datatypes;
    using Delta.Utilities.Helpers.Preloading;

    using SoulcraftArena.UI.Controls;

    [UICache]
    public class CreditsCard : DescriptionCard
    {
        private ScrollPanel scrollablePanel;

        public int ContentCount => this.scrollablePanel?.ContentCount ?? 0;

        public float Velocity
        {
            get => this.scrollablePanel?.Velocity ?? 0;
            set
            {
                if (this.scrollablePanel != null)
                {
                    this.scrollablePanel.Velocity = value;
                }
            }
        }

        public float ScrollValue
        {
            get => this.scrollablePanel?.ScrollValue ?? 0;
            set
            {
                if (this.scrollablePanel != null)
                {
                    this.scrollablePanel.ScrollValue = value;
                }
            }
        }

        /// <summary>
        /// The furthest scroll position is the content length minus the card's visible height: 1200
        /// of content in a card 500 high gives 700. Content shorter than the card gives a negative
        /// value.
        /// </summary>
        public float MaxScrollValue => this.scrollablePanel != null ? this.scrollablePanel.ContentLength - this.DrawArea.Height : 0;

        public CreditsCard()
            : this(false)
        {
        }

        public CreditsCard(bool constructFromContent)
            : base(constructFromContent)
        {
        }

        public void Reset()
        {
            this.scrollablePanel.Velocity = 0;
            this.scrollablePanel.ScrollValue = 0;
        }

        /// <summary>
        /// A null or empty image name adds nothing.
        /// </summary>
        public void AddImage(string imageName, float height)
        {
            if (!string.IsNullOrEmpty(imageName))
            {
                var controlTmp = new Panel();
                controlTmp.HorizontalAlignment = HorizontalAlignmentType.Center;
                controlTmp.DefaultMaterial = new Material(imageName);
                Rectangle drawRectangle = new Rectangle(-0.1f, -0.1f, 0.1f, 0.1f);
                controlTmp.DefaultMaterial.Draw(drawRectangle, drawRectangle);
                // The width follows the image's width-to-height ratio at the requested height:
                // height 100 with aspect 2 gives a 200 by 100 panel.
                float aspect = controlTmp.DefaultMaterial.PixelSize.Aspect;
                controlTmp.Size = new Size(height * aspect, height);
                this.scrollablePanel.AddContent(controlTmp);
            }
        }

        public void AddText(string text)
        {
            this.AddText(text, Color.White);
        }

        public void AddText(string text, Color color)
        {
            if (!string.IsNullOrEmpty(text))
            {
                var controlTmp = new SoulcraftLabel();
                controlTmp.HorizontalAlignment = HorizontalAlignmentType.Stretch;
                controlTmp.TextVerticalAlignment = VerticalAlignmentType.Center;
                controlTmp.FontColor = color;
                controlTmp.FontSize = 24;
                // The label box is the default label size scaled by the ratio of this font size to
                // the default font size, so the box grows in step with the larger text.
                controlTmp.Size = Label.DefaultLabelSize * (24f / Label.DefaultTextFontSize);
                controlTmp.Text = text;
                // Plain text lines take no input, while titles keep the label's input defaults.
                controlTmp.HandleInput = false;
                controlTmp.IgnoreInput = true;
                this.scrollablePanel.AddContent(controlTmp);
            }
        }

        public void AddTitle(string text)
        {
            this.AddTitle(text, Color.White);
        }

        public void AddTitle(string text, Color color)
        {
            if (!string.IsNullOrEmpty(text))
            {
                var controlTmp = new SoulcraftLabel();
                controlTmp.HorizontalAlignment = HorizontalAlignmentType.Stretch;
                controlTmp.TextVerticalAlignment = VerticalAlignmentType.Center;
                controlTmp.FontColor = color;
                controlTmp.FontColor = color;
                controlTmp.FontSize = 32;
                controlTmp.Size = Label.DefaultLabelSize * (32f / Label.DefaultTextFontSize);
                controlTmp.Text = text;
                this.scrollablePanel.AddContent(controlTmp);
            }
        }

        public override void AssignReferences()
        {
            base.AssignReferences();
            this.HorizontalAlignment = HorizontalAlignmentType.Center;
            this.VerticalAlignment = VerticalAlignmentType.Center;
            this.GetChild<Label>("DescriptionLabel", true).Visible = false;
            // A panel already present in the loaded content is reused; otherwise one is built
            // here.
            this.scrollablePanel = this.GetChild<ScrollPanel>("TermsScrollablePanel");
            if (this.scrollablePanel == null)
            {
                this.scrollablePanel = new ScrollPanel();
                // Giving the new panel this identifier lets a later AssignReferences call find it
                // through GetChild instead of adding a second panel.
                this.scrollablePanel.Identifier = "TermsScrollablePanel";
                this.scrollablePanel.Layer = 1;
                this.scrollablePanel.HorizontalAlignment = HorizontalAlignmentType.Stretch;
                this.scrollablePanel.VerticalAlignment = VerticalAlignmentType.Stretch;
                this.scrollablePanel.Orientation = OrientationType.Vertical;
                this.scrollablePanel.PixelMargin = new Margin(20, 20, 20, 20);
                this.scrollablePanel.ChildMargin = 0;
                this.Add(this.scrollablePanel);
            }
        }
    }
}
