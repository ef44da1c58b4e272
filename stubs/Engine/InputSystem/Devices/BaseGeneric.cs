// Stand-in for the Delta engine's generic input device: the on-screen buttons attached to actions.
using System;
using Delta.InputSystem.interfaces;

namespace Delta.InputSystem.Devices
{
	public class BaseGeneric
	{
		private IButton[] buttons = new IButton[0];

		/// <summary>The attached buttons, by action index; null where none is attached.</summary>
		public IButton[] Buttons { get { return buttons; } }

		internal void Attach(int index, IButton button)
		{
			if (index >= buttons.Length)
			{
				Array.Resize(ref buttons, index + 1);
			}
			buttons[index] = button;
		}

		internal IButton Get(int index)
		{
			return index >= 0 && index < buttons.Length ? buttons[index] : null;
		}
	}
}
