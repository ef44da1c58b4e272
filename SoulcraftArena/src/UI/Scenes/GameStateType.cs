/*
 * Game flow states. Undefinied is zero and the default. Then come pause, hero selection, start
 * through result, reset, server idle, exit and debriefing.
 */
namespace SoulcraftArena.UI.Scenes
{
    public enum GameStateType
    {
        Undefinied,

        Paused,

        HeroSelection,

        Start,
        Run,
        End,
        Result,

        ResetGameMode,

        ServerIdle,

        ExitPending,
        Exit,
        Debriefing,
    }
}
