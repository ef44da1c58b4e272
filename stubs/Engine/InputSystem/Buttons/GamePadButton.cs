// Stand-in for the Delta engine's gamepad buttons. Ids start at 2000 so that one action map holds the buttons of
// every device (see Input.AddButton).
namespace Delta.InputSystem.Buttons
{
	public enum GamePadButton
	{
		A = 2000,
		B,
		X,
		Y,
		Back,
		Start,
		Create,
		LeftShoulder,
		RightShoulder,
		LeftTrigger,
		RightTrigger,
		LeftStick,
		RightThumb,
		RightThrowButton,
		DPadUp,
		DPadDown,
		DPadLeft,
		DPadRight,
		/// <summary>Axes of the d-pad: right/up positive, for Input.AddButton with a direction.</summary>
		DPadHorizontal,
		DPadVertical,
		/// <summary>The button of the menus' second bar slot: apart from Y, which the menus map to the settings button.</summary>
		ButtonY,

		ButtonA = A,
		ButtonB = B,
		ButtonX = X,
		GPA = A,
		GPB = B,
		GPX = X,
		GPY = Y,
		BumperLeft = LeftShoulder,
		BumperRight = RightShoulder,
		TriggerLeft = LeftTrigger,
		TriggerRight = RightTrigger,
		RS = RightThumb,
		DUp = DPadUp,
		DDown = DPadDown,
		DLeft = DPadLeft,
		DRight = DPadRight,
	}
}
