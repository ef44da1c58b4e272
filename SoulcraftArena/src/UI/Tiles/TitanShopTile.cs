/*
 * A selectable tile with a fixed titan picture, which is set once its references are assigned. The
 * constructors only enable input and selection.
 */
using Delta;
using Delta.UserInterface.Controls;
using Delta.Utilities.Authentication;
using Delta.Utilities.Helpers.Preloading;
using SoulcraftArena.Rewards;

namespace SoulcraftArena.UI.Tiles
{
    [UICache]
    public class TitanShopTile : BaseTile
    {
        public TitanShopTile()
            : this(false)
        {
        }

        public TitanShopTile(bool constructFromContent)
            : base(constructFromContent)
        {
            HandleInput = true;
            Selectable = true;
        }

        public override void AssignReferences()
        {
            base.AssignReferences();
            contentPanel.Visible = true;
            // The material name is a constant, so every instance shows the same picture.
            contentPanel.DefaultMaterial.Name = "IngameblockTitanfaceFiredragon";
        }
    }
}
