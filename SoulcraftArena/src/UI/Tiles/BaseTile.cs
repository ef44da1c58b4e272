/*
 * Base panel for UI tiles: it looks up named child panels and labels from its layout, hides the
 * optional overlays, and while active pulses the transparency of the selection frame. Subclasses
 * change contentName in their constructors and show or retexture the parts they need after
 * AssignReferences. A child reference stays null when the layout lacks that child, so this class
 * null-checks every use.
 */
using System;
using Delta.Engine;
using Delta.UserInterface.Base;
using Delta.UserInterface.Controls;
using Delta.Utilities.Datatypes;
using Delta.Utilities.Helpers.Preloading;

namespace SoulcraftArena.UI.Tiles
{
    [UICache]
    public class BaseTile : Panel
    {
        protected Panel contentPanel, notOwnedPanel;
        protected Label priceLabel, cooldownLabel;
        protected Panel soulsPanel;
        protected Panel lockedPanel;
        protected Label numberLabel;
        protected Panel activePanel;
        protected Panel salePanel;

        private float selectionBoxAlpha;
        private const float SelectionBoxAlphaAlternateTime = 2.0f;
        /// <summary>
        /// Time within the current 2 second pulse, pulled back by 2 seconds each time it passes 2.
        /// </summary>
        private float SelectionBoxAlphaAlternateElapsed;

        /// <summary>
        /// The active panel's visibility follows the Active flag, so the selection frame appears
        /// only on the active tile.
        /// </summary>
        public override bool Active
        {
            get
            {
                return base.Active;
            }
            set
            {
                base.Active = value;
                if (this.activePanel != null)
                    this.activePanel.Visible = value;
            }
        }

        public BaseTile() : this(false) { }
        public BaseTile(bool constructFromContent)
            : base(constructFromContent)
        {
            this.contentName = "BaseTile";
            this.Selectable = true;
            this.HandleInput = true;
        }

        public override void AssignReferences()
        {
            base.AssignReferences();
            this.contentPanel = this.GetChild<Panel>("ItemIcon");
            this.priceLabel = this.GetChild<Label>("ItemPrice");
            this.cooldownLabel = this.GetChild<Label>("CooldownLabel");
            this.lockedPanel = this.GetChild<Panel>("LockedPanel");
            this.numberLabel = this.GetChild<Label>("ItemNumber");
            this.activePanel = this.GetChild<Panel>("ActiveTile");
            this.notOwnedPanel = this.GetChild<Panel>("DarkenTile");
            this.soulsPanel = this.GetChild<Panel>("PriceTile");
            this.salePanel = this.GetChild<Panel>("SalePanel");

            // All overlays start hidden; subclasses or callers show the ones that apply to the
            // tile's item.
            if (this.notOwnedPanel != null)
                this.notOwnedPanel.Visible = false;

            if (this.contentPanel != null)
                this.contentPanel.Visible = false;

            if (this.lockedPanel != null)
                this.lockedPanel.Visible = false;

            if (this.cooldownLabel != null)
                this.cooldownLabel.Visible = false;

            if (this.priceLabel != null)
                this.priceLabel.Visible = false;

            if (this.activePanel != null)
                this.activePanel.Visible = false;

            if (this.salePanel != null)
                this.salePanel.Visible = false;
        }

        protected override void UpdateControl()
        {
            base.UpdateControl();

            if (this.Active)
            {
                // Advances by the update tick time, so the pulse runs only while the tile is
                // active and being updated.
                this.SelectionBoxAlphaAlternateElapsed += Time.TickDelta;
                if (this.SelectionBoxAlphaAlternateElapsed > SelectionBoxAlphaAlternateTime)
                    this.SelectionBoxAlphaAlternateElapsed -= SelectionBoxAlphaAlternateTime;
                // Sine pulse between 0 and 1 with a 2 second period: at 0.5 s the alpha is 1, at
                // 1.5 s it is 0, and at 0 or 1 s it is 0.5.
                this.selectionBoxAlpha = ((float)Math.Sin(this.SelectionBoxAlphaAlternateElapsed * Math.PI) + 1.0f) * 0.5f;
                if (this.activePanel != null)
                {
                    // Keeps the active material's colour but replaces its alpha with the pulse
                    // scaled by the tile's opacity; writing it back to ActiveMaterial keeps both
                    // materials pulsing together.
                    this.activePanel.DefaultMaterial.BlendColor = new Color(this.ActiveMaterial.BlendColor, (1.0f - this.Transparency) * this.selectionBoxAlpha);
                    this.ActiveMaterial.BlendColor = this.activePanel.DefaultMaterial.BlendColor;
                }
            }
        }
    }
}
