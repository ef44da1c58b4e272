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
using Delta.Utilities.Helpers;

namespace Delta.UserInterface.Base
{
	/// <summary>
	/// A touch (else the left mouse button) going down presses the topmost control under it that
	/// takes input; moving drags it; lifting over it releases it (twice in a short time is also a
	/// double click), lifting elsewhere only ends the press. A gamepad button going down becomes an
	/// input command for the scene; A or Enter selects the highlighted (active) control, and Enter
	/// releases the focused one.
	/// </summary>
	internal static class UIInput
	{
		private static bool wasDown;
		private static BaseControl pressedControl;
		private static BaseControl lastReleased;
		private static long lastReleaseTime;
		private static readonly HashSet<GamePadButton> buttonsDown = new HashSet<GamePadButton>();
		private static bool enterWasDown;
		private static bool selectWasDown;
		private static BaseControl lastActive;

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

			// A or Enter going down selects the highlighted control, as a touch released on it does.
			bool selectDown = IsDown(Input.Keyboard.GetState(KeyboardButton.Enter)) ||
				IsDown(Input.GamePad.GetState(GamePadButton.A)) || IsDown(Input.GamePad.GetState(GamePadButton.ButtonA));
			if (selectDown && !selectWasDown)
			{
				Select(scene.GetActiveElement());
			}
			selectWasDown = selectDown;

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

			// There is no screen: the control that input made active is logged (a password as stars).
			BaseControl active = buttonsDown.Count > 0 || selectDown ? scene.GetActiveElement() : lastActive;
			TextBox textBox = active as TextBox;
			if (active != lastActive && active != null)
			{
				Log.Info("Active control: " + active.GetType().Name + " " + active.Identifier + (textBox == null ? ""
					: " \"" + (textBox.UsePassword ? new string('*', textBox.Text.Length) : textBox.Text) + "\""));
			}
			lastActive = active;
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
		/// The pad directions point their way (up is positive Y, as on the stick); any other button
		/// carries the left stick's position.
		/// </summary>
		private static Point GetDirection(GamePadButton button)
		{
			return button == GamePadButton.DPadLeft ? new Point(-1, 0)
				: button == GamePadButton.DPadRight ? new Point(1, 0)
				: button == GamePadButton.DPadUp ? new Point(0, 1)
				: button == GamePadButton.DPadDown ? new Point(0, -1)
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
			Select(control);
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
		/// The control becomes the selected control of the stack panels it is in.
		/// </summary>
		private static void Select(BaseControl control)
		{
			for (BaseElement parent = control == null ? null : control.Parent; parent != null; parent = parent.Parent)
			{
				StackPanel stackPanel = parent as StackPanel;
				if (stackPanel != null)
				{
					stackPanel.SelectedControl = control;
				}
			}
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
