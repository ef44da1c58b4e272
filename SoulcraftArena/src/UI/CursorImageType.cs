/*
 * Cursor images: default, attack, magic, move, look and direction.
 */
namespace SoulcraftArena.UI
{
    public enum CursorImageType
    {
        Default,
        Attack,
        Magic,
        Move,
        Look,
        Direction,
    }
}
