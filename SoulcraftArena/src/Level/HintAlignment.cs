/*
 * Hint placements: the four corners, then the left and right sides.
 */
namespace SoulcraftArena.Level
{
    public enum HintAlignment
    {
        TopLeft,
        TopRight,

        BottomLeft,
        BottomRight,

        Left,
        Right,
    }
}
