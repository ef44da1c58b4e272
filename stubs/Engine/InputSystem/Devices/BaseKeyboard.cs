// Stand-in for the Delta engine's keyboard: no real keyboard, a driver (or test) sets keys and typed text.
using System.Collections.Generic;
using Delta.InputSystem.Buttons;
using Delta.InputSystem.Data;

namespace Delta.InputSystem.Devices
{
	public class BaseKeyboard
	{
		private readonly ButtonStates<KeyboardButton> buttons = new ButtonStates<KeyboardButton>();

		/// <summary>Text typed so far; the driver appends to it, the game may replace it.</summary>
		public string InputText { get; set; } = "";

		/// <summary>Keys that are not None in this frame.</summary>
		public List<KeyboardData> ActiveButtons { get; } = new List<KeyboardData>();

		public InputState GetState(KeyboardButton button)
		{
			return buttons.Get(button);
		}

		/// <summary>Driver side: a key went down or up; the states follow at the next frame.</summary>
		public void SetButton(KeyboardButton button, bool isDown)
		{
			buttons.Set(button, isDown);
		}

		internal bool Update()
		{
			bool pressed = buttons.Update();
			ActiveButtons.Clear();
			foreach (KeyValuePair<KeyboardButton, InputState> pair in buttons.Active)
			{
				ActiveButtons.Add(new KeyboardData { KeyboardButton = pair.Key, InputState = pair.Value });
			}
			return pressed;
		}
	}
}
