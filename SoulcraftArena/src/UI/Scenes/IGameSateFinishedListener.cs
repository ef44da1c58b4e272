/*
 * Listener that is told which GameStateType has finished.
 */
namespace SoulcraftArena.UI.Scenes
{
    public interface IGameSateFinishedListener
    {
        void GameStateFinished(GameStateType gameStateId);
    }
}
