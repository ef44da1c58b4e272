// Stand-in for the Delta engine's application loop and window: no window opens and nothing is rendered.
using System.Diagnostics;
using System.Threading;
using Delta.Engine.Dynamic;
using Delta.InputSystem;
using Delta.Rendering.Cameras;
using Delta.Rendering.Effects;
using Delta.Utilities.Helpers;

namespace Delta.Engine
{
	public static class Application
	{
		private static volatile bool quit;

		public static Window Window { get; } = new Window();

		/// <summary>
		/// Runs tick then draw once a frame until Quit is called, then returns. A frame lasts at least the
		/// debug settings' minimum milliseconds (16 by default, about 60 frames a second).
		/// </summary>
		public static void Start(RunDelegate tick, RunDelegate draw)
		{
			quit = false;
			Stopwatch frame = new Stopwatch();
			while (!quit)
			{
				frame.Restart();
				Time.Update();
				Input.Update();
				tick();
				CameraManager.Instance.Run();
				EffectManager.Instance.Run();
				if (draw != null)
				{
					draw();
				}
				int rest = System.Math.Max(Settings.Debug.MinimumTickMillisecondsNumber,
					Settings.Debug.MinimumRenderMillisecondsNumber) - (int)frame.ElapsedMilliseconds;
				Thread.Sleep(System.Math.Max(rest, 0));
			}
		}

		/// <summary>Ends the running loop after the current frame.</summary>
		public static void Quit()
		{
			quit = true;
		}

		/// <summary>Called after a long load: the time spent loading does not count as one huge frame.</summary>
		public static void ResetPreparingTickCount()
		{
			Time.SkipNextDelta();
		}
	}

	/// <summary>The application's window: none opens, it holds the viewport size, focus and cursor state.</summary>
	public class Window
	{
		public float ViewportPixelWidth { get { return Settings.Resolution.Width; } }
		public float ViewportPixelHeight { get { return Settings.Resolution.Height; } }
		public bool IsFocused { get; set; } = true;
		public bool IsCursorVisible { get; private set; } = true;

		public void HideCursor()
		{
			IsCursorVisible = false;
		}

		public void ShowCursor()
		{
			IsCursorVisible = true;
		}

		/// <summary>There is no browser here: the address is logged.</summary>
		public void OpenWebsite(string url)
		{
			Log.Info("Open website: " + url);
		}
	}
}
