/*
 * Combinable bit flags. Left | Right is 5, and All is its own bit, 8.
 */
using System;

namespace SoulcraftArena.UI.Scenes
{
    [Flags]
    public enum ButtonFlags
    {
        None = 0,
        Left = 1,
        LeftMiddle = 2,
        Right = 4,
        All = 8,
    }
}
