/*
 * A tile that shows its content panel with the Beta material; the panel is used without a null
 * check, so the layout must provide the ItemIcon child.
 */
using Delta.Utilities.Helpers.Preloading;

namespace SoulcraftArena.UI.Tiles
{
    [UICache]
    public class BetaInfoTile : BaseTile
    {
        public BetaInfoTile() : this(false) { }
        public BetaInfoTile(bool constructFromContent)
            : base(constructFromContent)
        {
            this.HandleInput = true;
            this.Selectable = true;
        }

        public override void AssignReferences()
        {
            base.AssignReferences();
            this.contentPanel.Visible = true;
            this.contentPanel.DefaultMaterial.Name = "Beta";
        }
    }
}
