// Stand-in for the Delta engine's gamepad buttons. Ids start at 2000 so that one action map holds the buttons of
// every device (see Input.AddButton). ButtonA to GPY are buttons of their own, as the game maps ButtonY and Y to
// different controls.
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

		ButtonA,
		ButtonB,
		ButtonX,
		ButtonY,
		GPA,
		GPB,
		GPX,
		GPY,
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
