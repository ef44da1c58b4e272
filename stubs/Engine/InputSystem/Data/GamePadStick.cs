// Stand-in for the Delta engine's gamepad sticks.
namespace Delta.InputSystem.Data
{
	public enum GamePadStick
	{
		Left,
		Right,

		LeftStick = Left,
		RightStick = Right,
	}
}
