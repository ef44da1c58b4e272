/*
 * Delegate passing the BasePopupScene that raised it.
 */
namespace SoulcraftArena.UI.Scenes.Popups.Base
{
    public delegate void BasePopupDelegate(BasePopupScene sender);
}
