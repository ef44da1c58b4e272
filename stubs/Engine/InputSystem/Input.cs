// Stand-in for the Delta engine's input system: devices whose state a driver (or test) sets, turned into
// per-frame states before each tick, and the map from game actions to buttons and sticks. In a terminal, its keys
// drive the devices (see ReadConsole).
using System;
using System.Collections.Generic;
using Delta.InputSystem.Buttons;
using Delta.InputSystem.Data;
using Delta.InputSystem.Devices;
using Delta.InputSystem.Interfaces;
using Delta.InputSystem.interfaces;
using Delta.Utilities.Datatypes;

namespace Delta.InputSystem
{
	public static class Input
	{
		#region Binding
		/// <summary>A button bound to an action: it fires in the given state, or for an axis when past the direction.</summary>
		private class Binding
		{
			public int Button;
			public InputState State;
			public Point Direction;
			public bool IsAxis;
		}
		#endregion

		#region Fields
		/// <summary>Button ids of each device lie in their own range: keys below 1000, then mouse, gamepad and touch.</summary>
		private const int FirstMouseButton = 1000, FirstGamePadButton = 2000, FirstTouchId = 3000;

		private static readonly Dictionary<int, List<Binding>> buttonMap = new Dictionary<int, List<Binding>>();
		private static readonly Dictionary<int, GamePadStick> stickMap = new Dictionary<int, GamePadStick>();
		private static readonly Dictionary<int, IStick> attachedSticks = new Dictionary<int, IStick>();
		private static GamePadButton[] consoleButtons;
		#endregion

		#region Properties
		public static BaseKeyboard Keyboard { get; } = new BaseKeyboard();
		public static BaseMouse Mouse { get; } = new BaseMouse();
		public static BaseTouch Touch { get; } = new BaseTouch();
		public static BaseGamePad GamePad { get; } = new BaseGamePad();
		public static BaseGeneric Generic { get; } = new BaseGeneric();

		/// <summary>The device that gave the latest input; a touch screen until another one is used.</summary>
		public static DeviceType ActiveDevice { get; set; } = DeviceType.Touch;
		#endregion

		#region Methods
		/// <summary>The stand-in's one gamepad exists from the start.</summary>
		public static void CreateGamepads()
		{
		}

		/// <summary>The action fires when the button (of any device) is in the given state.</summary>
		public static void AddButton(int action, int button, InputState state)
		{
			Bind(action, new Binding { Button = button, State = state });
		}

		/// <summary>The action fires when the d-pad axis (GamePadButton.DPadHorizontal/DPadVertical) is past the direction.</summary>
		public static void AddButton(int action, int button, Point direction)
		{
			Bind(action, new Binding { Button = button, Direction = direction, IsAxis = true });
		}

		/// <summary>GetStick of the action reads this gamepad stick (a GamePadStick).</summary>
		public static void AddStick(int action, int stick)
		{
			stickMap[action] = (GamePadStick)stick;
		}

		/// <summary>An on-screen button stands for the action: pressing it fires the action.</summary>
		public static void AttachToButton(int action, IButton button)
		{
			Generic.Attach(action, button);
		}

		/// <summary>An on-screen stick stands for the stick action.</summary>
		public static void AttachToStick(int action, IStick stick)
		{
			attachedSticks[action] = stick;
		}

		/// <summary>Whether the action fires in this frame, by its attached button or any bound button.</summary>
		public static bool CheckButton(int action)
		{
			IButton attached = Generic.Get(action);
			if (attached != null && attached.IsPressed)
			{
				return true;
			}
			List<Binding> bindings;
			if (buttonMap.TryGetValue(action, out bindings))
			{
				foreach (Binding binding in bindings)
				{
					if (binding.IsAxis ? IsPast(GamePad.GetAxis((GamePadButton)binding.Button), binding.Direction)
						: GetState(binding.Button) == binding.State)
					{
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>Position of the action's attached stick while it is moved, else of its gamepad stick.</summary>
		public static Point GetStick(int action)
		{
			IStick attached;
			if (attachedSticks.TryGetValue(action, out attached) && attached != null)
			{
				Point position = attached.StickPosition;
				if (position.X != 0 || position.Y != 0)
				{
					return position;
				}
			}
			GamePadStick stick;
			return stickMap.TryGetValue(action, out stick) ? GamePad.GetStickPosition(stick) : new Point(0, 0);
		}

		public static bool HasAnyGamepadInput()
		{
			return GamePad.HasInput;
		}

		/// <summary>Input on the gamepad with the index; the stand-in has only the first.</summary>
		public static bool HasGamepadInput(int index)
		{
			return index == 0 && GamePad.HasInput;
		}

		/// <summary>Starts a frame for every device; the one with new input becomes the active device.</summary>
		internal static void Update()
		{
			ReadConsole();
			if (Keyboard.Update())
			{
				ActiveDevice = DeviceType.Keyboard;
			}
			if (Mouse.Update())
			{
				ActiveDevice = DeviceType.Mouse;
			}
			if (Touch.Update())
			{
				ActiveDevice = DeviceType.Touch;
			}
			if (GamePad.Update())
			{
				ActiveDevice = DeviceType.GamePad;
			}
		}

		/// <summary>
		/// A key typed in the terminal the program runs in is held for one frame, one key at a time: the arrows
		/// are the pad (a remote's d-pad), Shift+arrows push the left stick that way, Enter is A, F1 is X, F2 is
		/// ButtonY (a bar's middle button), F3 is Start, Escape is Back, Tab (Shift+Tab) is Y with the stick
		/// down (up) and the keyboard's Tab, Backspace the keyboard's Back; any other character is typed text.
		/// </summary>
		private static void ReadConsole()
		{
			if (consoleButtons != null)
			{
				Array.ForEach(consoleButtons, button => GamePad.SetButton(button, false));
				GamePad.SetStick(GamePadStick.Left, new Point(0, 0));
				Keyboard.SetButton(KeyboardButton.Tab, false);
				Keyboard.SetButton(KeyboardButton.Back, false);
				consoleButtons = null;
				return;
			}
			if (Console.IsInputRedirected || !Console.KeyAvailable)
			{
				return;
			}
			ConsoleKeyInfo key = Console.ReadKey(true);
			Point arrow = key.Key == ConsoleKey.UpArrow ? new Point(0, 1) : key.Key == ConsoleKey.DownArrow ? new Point(0, -1)
				: key.Key == ConsoleKey.LeftArrow ? new Point(-1, 0) : key.Key == ConsoleKey.RightArrow ? new Point(1, 0) : Point.Zero;
			bool shift = (key.Modifiers & ConsoleModifiers.Shift) != 0;
			consoleButtons = shift && arrow != Point.Zero ? new GamePadButton[0]
				: key.Key == ConsoleKey.UpArrow ? new[] { GamePadButton.DPadUp }
				: key.Key == ConsoleKey.DownArrow ? new[] { GamePadButton.DPadDown }
				: key.Key == ConsoleKey.LeftArrow ? new[] { GamePadButton.DPadLeft }
				: key.Key == ConsoleKey.RightArrow ? new[] { GamePadButton.DPadRight }
				: key.Key == ConsoleKey.Enter ? new[] { GamePadButton.A, GamePadButton.ButtonA, GamePadButton.GPA }
				: key.Key == ConsoleKey.Escape ? new[] { GamePadButton.Back }
				: key.Key == ConsoleKey.F1 ? new[] { GamePadButton.X, GamePadButton.ButtonX }
				: key.Key == ConsoleKey.F2 ? new[] { GamePadButton.ButtonY }
				: key.Key == ConsoleKey.F3 ? new[] { GamePadButton.Start }
				: key.Key == ConsoleKey.Tab ? new[] { GamePadButton.Y } : new GamePadButton[0];
			// Tab and Backspace are the keyboard's keys too, which the on-screen keyboard reads (Tab ends its text).
			Keyboard.SetButton(KeyboardButton.Tab, key.Key == ConsoleKey.Tab);
			Keyboard.SetButton(KeyboardButton.Back, key.Key == ConsoleKey.Backspace);
			if (key.Key == ConsoleKey.Tab)
			{
				GamePad.SetStick(GamePadStick.Left, new Point(0, shift ? 1 : -1));
			}
			else if (shift)
			{
				GamePad.SetStick(GamePadStick.Left, arrow);
			}
			Array.ForEach(consoleButtons, button => GamePad.SetButton(button, true));
			Keyboard.InputText += char.IsControl(key.KeyChar) ? "" : key.KeyChar.ToString();
		}

		private static void Bind(int action, Binding binding)
		{
			List<Binding> bindings;
			if (!buttonMap.TryGetValue(action, out bindings))
			{
				buttonMap[action] = bindings = new List<Binding>();
			}
			bindings.Add(binding);
		}

		private static InputState GetState(int button)
		{
			if (button >= FirstTouchId)
			{
				return Touch.GetState((TouchId)button);
			}
			if (button >= FirstGamePadButton)
			{
				return GamePad.GetState((GamePadButton)button);
			}
			return button >= FirstMouseButton ? Mouse.GetState((MouseButton)button) : Keyboard.GetState((KeyboardButton)button);
		}

		/// <summary>Whether the value reaches at least as far along the direction as the direction itself.</summary>
		private static bool IsPast(Point value, Point direction)
		{
			return value.X * direction.X + value.Y * direction.Y >= direction.X * direction.X + direction.Y * direction.Y;
		}
		#endregion
	}
}
