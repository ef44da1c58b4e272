// Stand-in for the Delta engine's gamepad: no real pad, a driver (or test) sets its buttons and sticks.
using Delta.InputSystem.Buttons;
using Delta.InputSystem.Data;
using Delta.Utilities.Datatypes;

namespace Delta.InputSystem.Devices
{
	public class BaseGamePad
	{
		private readonly ButtonStates<GamePadButton> buttons = new ButtonStates<GamePadButton>();
		private readonly Point[] sticks = new Point[2];

		/// <summary>A remote with few buttons (as on a TV box) instead of a full pad.</summary>
		public bool IsMicroGamePad { get; set; }

		public InputState GetState(GamePadButton button)
		{
			return buttons.Get(button);
		}

		/// <summary>Stick deflection, -1 to 1 on each axis.</summary>
		public Point GetStickPosition(GamePadStick stick)
		{
			return sticks[(int)stick];
		}

		/// <summary>Driver side: a button went down or up; the states follow at the next frame.</summary>
		public void SetButton(GamePadButton button, bool isDown)
		{
			buttons.Set(button, isDown);
		}

		/// <summary>Driver side: a stick moved.</summary>
		public void SetStick(GamePadStick stick, Point position)
		{
			sticks[(int)stick] = position;
		}

		/// <summary>A button is not None or a stick is moved.</summary>
		internal bool HasInput
		{
			get { return buttons.Active.Count > 0 || IsMoved(sticks[0]) || IsMoved(sticks[1]); }
		}

		/// <summary>Value of the d-pad axis DPadHorizontal (right positive) or DPadVertical (up positive).</summary>
		internal Point GetAxis(GamePadButton axis)
		{
			return axis == GamePadButton.DPadHorizontal
				? new Point(Held(GamePadButton.DPadRight) - Held(GamePadButton.DPadLeft), 0)
				: new Point(0, Held(GamePadButton.DPadUp) - Held(GamePadButton.DPadDown));
		}

		internal bool Update()
		{
			return buttons.Update() || IsMoved(sticks[0]) || IsMoved(sticks[1]);
		}

		private int Held(GamePadButton button)
		{
			return buttons.IsHeld(button) ? 1 : 0;
		}

		private static bool IsMoved(Point stick)
		{
			return stick.X != 0 || stick.Y != 0;
		}
	}
}
