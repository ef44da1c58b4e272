/*
 * Game types. Arena is zero, so it is the default.
 */
namespace SoulcraftArena.Level
{
    public enum GameType
    {
        Arena,
        Run,
        Hellgate,
        Defense,
        Boss
    }
}
