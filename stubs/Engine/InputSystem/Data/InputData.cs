// Stand-in for the Delta engine's input data: one active button, key or touch and its state in this frame.
using Delta.InputSystem.Buttons;
using Delta.Utilities.Datatypes;

namespace Delta.InputSystem.Data
{
	public class BaseData
	{
		public InputState InputState { get; internal set; }
	}

	public class KeyboardData : BaseData
	{
		public KeyboardButton KeyboardButton { get; internal set; }
	}

	public class TouchData : BaseData
	{
		/// <summary>Finger id given by the driver.</summary>
		internal int Id;

		public Point Position { get; internal set; }
	}
}
