/*
 * Target platforms. PC is zero, and two Android variants follow IOS.
 */
namespace SoulcraftArena.Player
{
    public enum GamePlatform
    {
        PC,
        IOS,
        Android,
        AndroidTegra,
    }
}
