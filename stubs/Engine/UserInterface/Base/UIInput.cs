// Stand-in for the Delta engine's UI input routing: the input devices' state reaches the controls once per update of a scene without parent.
using System;
using System.Collections.Generic;
using Delta.Engine;
using Delta.InputSystem;
using Delta.InputSystem.Buttons;
using Delta.InputSystem.Data;
using Delta.InputSystem.Devices;
using Delta.UserInterface.Commands;
using Delta.UserInterface.Controls;
using Delta.UserInterface.Scenes;
using Delta.Utilities.Datatypes;

namespace Delta.UserInterface.Base
{
	/// <summary>
	/// A touch (else the left mouse button) going down presses the topmost control under it that
	/// takes input; moving drags it; lifting over it releases it (twice in a short time is also a
	/// double click), lifting elsewhere only ends the press. A gamepad button going down becomes an
	/// input command for the scene; Enter releases the focused (highlighted) control.
	/// </summary>
	internal static class UIInput
	{
		private static bool wasDown;
		private static BaseControl pressedControl;
		private static BaseControl lastReleased;
		private static long lastReleaseTime;
		private static readonly HashSet<GamePadButton> buttonsDown = new HashSet<GamePadButton>();
		private static bool enterWasDown;

		/// <summary>
		/// Only a scene's tree takes input: an element updated on its own (an effect's label, a
		/// health bar) is no UI root.
		/// </summary>
		internal static void Process(BaseElement root)
		{
			BaseScene scene = root as BaseScene;
			if (scene == null)
			{
				return;
			}
			Point position;
			bool down = GetPointer(out position);
			if (down && !wasDown)
			{
				pressedControl = FindControlAt(root, position, false);
				if (pressedControl != null)
				{
					pressedControl.OnPressed(position);
				}
			}
			else if (down && pressedControl != null)
			{
				pressedControl.OnDragged(position);
			}
			else if (!down && pressedControl != null)
			{
				Release(pressedControl, position);
				pressedControl = null;
			}
			wasDown = down;

			foreach (GamePadButton button in Enum.GetValues(typeof(GamePadButton)))
			{
				bool buttonDown = IsDown(Input.GamePad.GetState(button));
				if (buttonDown && buttonsDown.Add(button))
				{
					scene.HandleInputCommand(new InputCommand(button, InputDevice.GamePad, GetDirection(button)));
				}
				else if (!buttonDown)
				{
					buttonsDown.Remove(button);
				}
			}

			bool enterDown = IsDown(Input.Keyboard.GetState(KeyboardButton.Enter));
			BaseControl focused = BaseElement.HighlightedElement;
			if (enterDown && !enterWasDown && focused != null && focused.Visible && focused.Enable)
			{
				focused.OnPressed(position);
				focused.OnReleased(position);
			}
			enterWasDown = enterDown;
		}

		private static bool GetPointer(out Point position)
		{
			TouchData touch = Input.Touch.GetActiveTouch(0);
			if (touch != null)
			{
				position = touch.Position;
				return IsDown(touch.InputState);
			}
			position = Input.Mouse.Position;
			return IsDown(Input.Mouse.GetState(MouseButton.Left));
		}

		private static bool IsDown(InputState state)
		{
			return state == InputState.Pressed || state == InputState.Down;
		}

		/// <summary>
		/// The pad directions point their way; any other button carries the left stick's position.
		/// </summary>
		private static Point GetDirection(GamePadButton button)
		{
			return button == GamePadButton.DPadLeft ? new Point(-1, 0)
				: button == GamePadButton.DPadRight ? new Point(1, 0)
				: button == GamePadButton.DPadUp ? new Point(0, -1)
				: button == GamePadButton.DPadDown ? new Point(0, 1)
				: Input.GamePad.GetStickPosition(GamePadStick.Left);
		}

		private static void Release(BaseControl control, Point position)
		{
			if (!control.DrawArea.Intersects(position))
			{
				control.CancelPress();
				return;
			}
			control.OnReleased(position);
			for (BaseElement parent = control.Parent; parent != null; parent = parent.Parent)
			{
				StackPanel stackPanel = parent as StackPanel;
				if (stackPanel != null)
				{
					stackPanel.SelectedControl = control;
				}
			}
			if (control == lastReleased && Time.Milliseconds - lastReleaseTime <= BaseControl.DoubleClickMilliseconds)
			{
				lastReleased = null;
				control.OnDoubleClicked();
				return;
			}
			lastReleased = control;
			lastReleaseTime = Time.Milliseconds;
		}

		/// <summary>
		/// The topmost shown control under the position that handles input; while
		/// ActiveInputElements is set, only inside those elements.
		/// </summary>
		private static BaseControl FindControlAt(BaseElement element, Point position, bool allowed)
		{
			if (!element.Visible || element.IgnoreInput)
			{
				return null;
			}
			allowed = allowed || BaseElement.ActiveInputElements == null ||
				BaseElement.ActiveInputElements.Contains(element);
			List<BaseElement> children = element.ChildrenByLayer();
			for (int i = children.Count - 1; i >= 0; i--)
			{
				BaseControl hit = FindControlAt(children[i], position, allowed);
				if (hit != null)
				{
					return hit;
				}
			}
			BaseControl control = element as BaseControl;
			return allowed && control != null && control.HandleInput && control.Enable &&
				element.DrawArea.Intersects(position) ? control : null;
		}
	}
}
