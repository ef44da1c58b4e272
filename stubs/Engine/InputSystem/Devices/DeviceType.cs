// Stand-in for the Delta engine's kinds of input device.
namespace Delta.InputSystem.Devices
{
	/// <summary>Kind of device that gave the latest input (Input.ActiveDevice).</summary>
	public enum DeviceType
	{
		Keyboard,
		Mouse,
		Touch,
		GamePad,
		Gamepad2,

		Gamepad = GamePad,
		Gamepad1 = GamePad,
		// The game's pad menus (UIGamepadHandler: mappings after each command, popups, the on-screen keyboard) serve
		// Gamepad3: the stand-in's one pad is that pad.
		Gamepad3 = GamePad,
	}
}
