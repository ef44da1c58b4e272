// Stand-in for the Delta engine's Time: frame times from the real clock, advanced once a frame by the application loop.
using System.Diagnostics;

namespace Delta.Engine
{
	public static class Time
	{
		#region Fields
		/// <summary>Frame time before the first frame and after a long load: 60 frames a second.</summary>
		private const float NominalDelta = 1f / 60f;

		private static readonly Stopwatch clock = Stopwatch.StartNew();
		private static double lastFrameSeconds;
		private static long lastFrameMilliseconds;
		private static bool skipDelta = true;
		#endregion

		#region Properties
		/// <summary>Seconds since the last frame's tick.</summary>
		public static float TickDelta { get; private set; } = NominalDelta;

		/// <summary>Seconds since the last frame's draw; tick and draw run together here.</summary>
		public static float RenderDelta { get; private set; } = NominalDelta;

		/// <summary>Milliseconds since start, taken at the start of the current frame.</summary>
		public static long Milliseconds { get; private set; }

		/// <summary>Milliseconds since start at this very moment.</summary>
		public static long CurrentExactMilliseconds { get { return clock.ElapsedMilliseconds; } }

		/// <summary>How far drawing is past the last tick, 0 to 1: draw follows each tick here, so always 1.</summary>
		public static float TickToRenderAdvance { get { return 1f; } }

		/// <summary>Set while the game wants interpolation held still; the advance is constant here anyway.</summary>
		public static bool TickToRenderAdvanceFreezed { get; set; }

		/// <summary>True in the frame in which a new second starts.</summary>
		public static bool EverySecond { get { return CheckEvery(1f); } }
		#endregion

		#region Methods
		/// <summary>True in the frame in which a new interval of the given seconds starts.</summary>
		public static bool CheckEvery(float seconds)
		{
			long interval = (long)(seconds * 1000);
			return interval <= 0 || Milliseconds / interval != lastFrameMilliseconds / interval;
		}

		/// <summary>Starts a new frame.</summary>
		internal static void Update()
		{
			double now = clock.Elapsed.TotalSeconds;
			TickDelta = RenderDelta = skipDelta ? NominalDelta : (float)(now - lastFrameSeconds);
			skipDelta = false;
			lastFrameSeconds = now;
			lastFrameMilliseconds = Milliseconds;
			Milliseconds = (long)(now * 1000);
		}

		/// <summary>The next frame counts as a normal one instead of the whole time since the last.</summary>
		internal static void SkipNextDelta()
		{
			skipDelta = true;
		}
		#endregion
	}
}
