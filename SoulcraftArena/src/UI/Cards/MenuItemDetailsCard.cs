/*
 * Menu variant of ItemDetailsCard: both constructors and both overrides only forward to the base
 * class, so it shows items the same way ItemDetailsCard does.
 */
using Delta.Utilities.Helpers.Preloading;
using SoulcraftArena.UI.Tiles;

namespace SoulcraftArena.UI.Cards
{
    [UICache]
    public class MenuItemDetailsCard : ItemDetailsCard
    {
        public MenuItemDetailsCard()
			: this(false)
        { }

        public MenuItemDetailsCard(bool constructFromContent)
            : base(constructFromContent)
        { }

        public override void AssignReferences()
        {
            base.AssignReferences();
        }

        public override void SetItem(ItemTile itemTile)
        {
            base.SetItem(itemTile);
        }
    }
}
