// Stand-in for the Delta engine's input states: what a button or touch did in the current frame.
namespace Delta.InputSystem
{
	/// <summary>State of a button in a frame; the other names are the same states under other spellings.</summary>
	public enum InputState
	{
		/// <summary>Not pressed.</summary>
		None,
		/// <summary>Went down in this frame.</summary>
		Pressed,
		/// <summary>Held down since an earlier frame.</summary>
		Down,
		/// <summary>Came up in this frame.</summary>
		Released,

		Pressing = Pressed,
		JustPressed = Pressed,
		Began = Pressed,
		Hold = Down,
		Release = Released,
		Up = Released,
		Ended = Released,
	}

	public enum PlayerIndex
	{
		FirstPlayer,
	}
}
