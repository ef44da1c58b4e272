// Stand-in for the Delta engine's mouse: no real mouse, a driver (or test) sets the position and buttons.
using System.Collections.Generic;
using Delta.InputSystem.Buttons;
using Delta.InputSystem.Data;
using Delta.Utilities.Datatypes;

namespace Delta.InputSystem.Devices
{
	public class BaseMouse
	{
		private readonly ButtonStates<MouseButton> buttons = new ButtonStates<MouseButton>();
		private bool moved;

		/// <summary>Position in quadratic screen space.</summary>
		public Point Position { get; private set; } = new Point(0.5f, 0.5f);

		/// <summary>Buttons that are not None in this frame.</summary>
		public List<BaseData> ActiveButtons { get; } = new List<BaseData>();

		public InputState GetState(MouseButton button)
		{
			return buttons.Get(button);
		}

		/// <summary>The game moves the cursor; this is no input of the user.</summary>
		public void SetAsyncPosition(Point position)
		{
			Position = position;
		}

		/// <summary>Driver side: the user moved the mouse.</summary>
		public void SetPosition(Point position)
		{
			moved |= position.X != Position.X || position.Y != Position.Y;
			Position = position;
		}

		/// <summary>Driver side: a button went down or up; the states follow at the next frame.</summary>
		public void SetButton(MouseButton button, bool isDown)
		{
			buttons.Set(button, isDown);
		}

		internal bool Update()
		{
			bool input = buttons.Update() || moved;
			moved = false;
			ActiveButtons.Clear();
			foreach (InputState state in buttons.Active.Values)
			{
				ActiveButtons.Add(new BaseData { InputState = state });
			}
			return input;
		}
	}
}
