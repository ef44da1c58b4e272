/*
 * Visual layout variants for action buttons. Standard is the default.
 */
namespace SoulcraftArena.UI.Buttons
{
    public enum ActionButtonLayoutType
    {
        Standard, Advice, Yellow, Disabled, NotEnough, NotSufficient, OneButtonTiled, OneButtonTiledDisabled
    }
}
