// Stand-in for the Delta engine's UI progress bar: keeps progress and colours; no renderer.
using Delta.Utilities.Datatypes;

namespace Delta.UserInterface.Controls
{
	public class ProgressBar : BaseControl
	{
		public ProgressBar()
		{
			HandleInput = false;
			ProgressColor = Color.White;
			NegativeProgressColor = Color.White;
		}

		public float Progress { get; set; }
		public Color ProgressColor { get; set; }
		public Color NegativeProgressColor { get; set; }
		public bool EnableNegativeProgress { get; set; }
		public float BlendTime { get; set; }
	}
}
