/*
 * Abstract base for equipment tiles that use the wide DoubleTile layout and accept input and
 * selection.
 */
using Delta.UserInterface.Controls;
using Delta.Utilities.Helpers.Preloading;

namespace SoulcraftArena.UI.Tiles
{
    public abstract class BaseDoubleTile : BaseEquipmentTile
    {
        public BaseDoubleTile() : this(false) { }
        public BaseDoubleTile(bool constructFromContent)
            : base(constructFromContent)
        {
            this.contentName = "DoubleTile";
            this.HandleInput = true;
            this.IgnoreInput = false;
            this.Selectable = true;
        }
    }
}
