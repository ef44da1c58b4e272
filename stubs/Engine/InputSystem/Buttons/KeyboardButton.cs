// Stand-in for the Delta engine's keyboard keys. Ids lie below 1000 (see Input.AddButton).
namespace Delta.InputSystem.Buttons
{
	public enum KeyboardButton
	{
		A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		D0, D1, D2, D3, D4, D5, D6, D7, D8, D9,
		F2,
		Space,
		Enter,
		Escape,
		Tab,
		Back,
		ShiftLeft,
		RightShift,
		ControlLeft,
		ControlRight,
		AltLeft,
		AltRight,

		LeftShift = ShiftLeft,
		Shift = ShiftLeft,
		rctrl = ControlRight,
	}
}
