/*
 * A player's join progress. Undefined is zero and Playing is last.
 */
namespace SoulcraftArena.Multiplayer
{
    public enum PlayerJoinState
    {
        Undefined,
        ReadyToLoad,
        Loading,
        Playing
    }
}
