// Stand-in for the Delta engine's UI commands: gamepad buttons mapped to the controls they trigger.
using System.Collections.Generic;
using Delta.InputSystem.Buttons;
using Delta.InputSystem.Devices;
using Delta.UserInterface.Controls;
using Delta.Utilities.Datatypes;

namespace Delta.UserInterface.Commands
{
	/// <summary>
	/// One gamepad or keyboard press as the scenes see it: the button, the device and the stick or
	/// pad direction at that moment.
	/// </summary>
	public class InputCommand
	{
		public InputCommand(GamePadButton button, InputDevice device, Point position)
		{
			this.button = button;
			Device = device;
			Position = position;
		}

		public readonly GamePadButton button;
		public InputDevice Device { get; private set; }
		public Point Position { get; private set; }
	}

	public class CommandManager
	{
		public static readonly CommandManager Instance = new CommandManager();

		private CommandManager()
		{
			IsEnabled = true;
			GamePadControlMapping = new Dictionary<GamePadButton, BaseControl>();
		}

		public bool IsEnabled { get; set; }

		/// <summary>
		/// A press of a mapped button releases the mapped control, as a touch on it would.
		/// </summary>
		public Dictionary<GamePadButton, BaseControl> GamePadControlMapping { get; private set; }
	}
}
