using Delta.UserInterface;
using Delta.Utilities.Datatypes;
using Delta.Utilities.Helpers;
using System.Collections.Generic;
using SoulcraftArena.GameTracking.Events;
using SoulcraftArena.Helpers;

namespace SoulcraftArena.GameTracking
{
    /// <summary>
    /// Internal game time processor. This class is mainly used for display purposes,
    /// as there are other, more accurate time mechanisms in Delta, but this one
    /// will also get used in networked judging.
    /// </summary>
    public class GameTimeProcessor: BaseProcessor
    {
        /// <summary> Game time in seconds </summary>
        private int gameTime;
        /// <summary>
        /// Counted in whole seconds; ProcessEvents advances it once per SecondElapsedEvent.
        /// </summary>
        public int GameTime
        {
            get
            {
                return this.gameTime;
            }
            set
            {
                this.gameTime = value;
            }
        }

        /// <summary> Whether or not to pause time </summary>
        public bool PauseTime { get; set; }

        /// <summary> Constructor </summary>
        public GameTimeProcessor()
        {
            // add processor events
            this.ProcessorEventTypes.Add(typeof(SecondElapsedEvent));
            this.ProcessorEventTypes.Add(typeof(SetTimeEvent));
        }

        /// <summary> Internal method to reset time </summary>
        public void ResetTime()
        {
            this.gameTime = 0;
        }

        /// <summary> Process event list </summary>
        public override void ProcessEvents(List<ProcessorEvent> eventList)
        {
            base.ProcessEvents(eventList);
            foreach (var ev in eventList)
            {
                var secondEvent = ev as SecondElapsedEvent;
                if (secondEvent != null)
                {
                    // A reset sets zero even while time is paused.
                    if (secondEvent.IsResetEvent)
                    {
                        this.gameTime = 0;
                    }
                    else if (!this.PauseTime)
                    {
                        this.gameTime++;
                    }
                }
                var setEvent = ev as SetTimeEvent;
                if (setEvent != null)
                {
                    // A SetTimeEvent in the same batch overrides any count before it, because
                    // events are handled in list order.
                    this.gameTime = setEvent.NewTime;
                }
            }
        }

        /// <summary> Get the time string </summary>
        public string GetTimeString(int timeUntilSuddenDeath, int timeUntilOvertime)
        {
            // Counts down to overtime, then down to sudden death, then up from sudden death.
            // Example: overtime 600, sudden death 720, time 650 gives "01:10".
            int timeCount = MathHelper.Max(0, timeUntilOvertime - this.gameTime);
            if (this.gameTime >= timeUntilOvertime)
            {
                timeCount = MathHelper.Max(0, timeUntilSuddenDeath -
                                              this.gameTime);
            }
            // Checked after the overtime branch so that sudden death wins whenever both limits
            // have passed.
            if (this.gameTime >= timeUntilSuddenDeath)
            {
                timeCount = MathHelper.Max(0, this.gameTime - timeUntilSuddenDeath);
            }
            return (timeCount / 60).ToString("D2") + ":" + (timeCount % 60).ToString("D2");
        }

        /// <summary> Get the time string color </summary>
        /// <returns> Color depending on which overtime phase is initiated </returns>
        public Color GetTimeColor(int timeUntilSuddenDeath, int timeUntilOvertime)
        {
            // Sudden death is checked first so it takes priority over overtime, the same order
            // GetTimeString uses.
            if (this.gameTime >= timeUntilSuddenDeath)
            {
                return Color.Red;
            }
            else if (this.gameTime >= timeUntilOvertime)
            {
                return Color.Yellow;
            }
            else
            {
                return new Color(0.2f, 1.0f, 0.498f);
            }
        }

        /// <summary> Return whether the current time point is in overtime </summary>
        public bool IsOvertime(int timeUntilOvertime)
        {
            return this.gameTime >= timeUntilOvertime;
        }

        /// <summary> Return whether the current time point is in sudden death </summary>
        public bool IsSuddenDeath(int timeUntilSuddenDeath)
        {
            return this.gameTime >= timeUntilSuddenDeath;
        }
    }
}
