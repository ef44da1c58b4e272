/*
 * Times a game state and tells an optional listener once when its elapsed time reaches its
 * duration. Tick adds engine tick time, while Reset or setting Duration restarts the count and
 * re-arms the notice.
 */
using Delta.Engine;

namespace SoulcraftArena.UI.Scenes
{
    public class GameState
    {
        public GameStateType Id { get; private set; }

        public float Duration
        {
            get { return duration; }
            set
            {
                duration = value;
                // A new duration restarts timing, so a finished state can notify again.
                Reset();
            }
        }

        public float ElapsedDuration { get; set; }

        private readonly IGameSateFinishedListener finishedListener;
        private float duration;
        private bool calledFinished;

        public GameState(GameStateType id) : this(id, null)
        {
        }

        public GameState(GameStateType id, IGameSateFinishedListener finishedListener)
        {
            Id = id;
            this.finishedListener = finishedListener;
            duration = 0;
            Reset();
        }

        public void Tick()
        {
            ElapsedDuration += Time.TickDelta;

            // With duration 0 the first Tick notifies; without a listener the flag stays false.
            if (ElapsedDuration >= Duration && !calledFinished && finishedListener != null)
            {
                finishedListener.GameStateFinished(Id);
                calledFinished = true;
            }
        }

        public void Reset()
        {
            ElapsedDuration = 0;
            calledFinished = false;
        }
    }
}
