// Stand-in for the Delta engine's kinds of device an input command comes from.
namespace Delta.InputSystem.Buttons
{
	public enum InputDevice
	{
		GamePad,

		Gamepad = GamePad,
		GAMEPAD = GamePad,
	}
}
