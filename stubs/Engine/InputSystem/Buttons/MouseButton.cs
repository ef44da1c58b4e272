// Stand-in for the Delta engine's mouse buttons and touch ids. Ids start at 1000 and 3000 (see Input.AddButton).
namespace Delta.InputSystem.Buttons
{
	public enum MouseButton
	{
		LeftButton = 1000,
		RightButton,
		MiddleButton,

		Left = LeftButton,
	}

	public enum TouchId
	{
		/// <summary>The first finger on the screen, wherever it is.</summary>
		AnyScreenInput = 3000,
	}
}
