using System.Diagnostics;

namespace Delta.Utilities.Helpers
{
    /// <summary>This class implements a precise millisecond timer based on Stopwatch.</summary>
    public class StopwatchTimeSource : BaseTimeSource
    {
        #region Fields

        /// <summary>The stopwatch.</summary>
        private Stopwatch stopwatch;

        /// <summary>The frequency.</summary>
        private long timerFrequency;

        /// <summary>The last ticks.</summary>
        private long lastTicks;

        #endregion

        #region Constructor
        /// <summary>Initializes a new instance of the StopwatchTimeSource class.</summary>
        public StopwatchTimeSource()
        {
            // Setup stopwatch.
            stopwatch = new Stopwatch();
            // Ticks per second for this machine; every tick-to-time conversion below divides by
            // it.
            timerFrequency = Stopwatch.Frequency;
            stopwatch.Start();
            // Baseline so the first Update returns the time since construction.
            lastTicks = stopwatch.ElapsedTicks;
        }
        #endregion

        /// <summary>This function updates the timer execution.</summary>
        public override float Update()
        {
            // Previous totals are saved before being overwritten, so callers can compare last and
            // current values.
            LastSeconds = ElapsedSeconds;
            LastMilliseconds = ElapsedMilliseconds;
            long elapsedTicks = stopwatch.ElapsedTicks;
            // Multiplying before dividing keeps sub-second precision in integer math, e.g.
            // 2,500,000 ticks at 10,000,000 per second give 250 ms.
            ElapsedMilliseconds = (elapsedTicks * 1000) / timerFrequency;
            ElapsedSeconds = (int)(ElapsedMilliseconds / 1000);
            // Seconds since the previous Update as a float delta; the baseline then moves forward.
            float currentTime = (float)(elapsedTicks - lastTicks) / timerFrequency;
            lastTicks = elapsedTicks;

            return currentTime;
        }

        /// <summary>Returns the exact total of time in milliseconds.</summary>
        public override long GetExactTotalMilliseconds()
        {
            return (stopwatch.ElapsedTicks * 1000) / (timerFrequency);
        }

        /// <summary>Returns the exact seconds as float today which have elapsed since application start, e.g. 9043.2312. If the timer overflows it might reset to 0. The value with is big enough for a day.</summary>
        public override float GetExactTotalTimeInSecondsToday()
        {
            // Float division; precision drops as the total grows.
            return ((float)stopwatch.ElapsedTicks / (float)timerFrequency);
        }
    }
}
