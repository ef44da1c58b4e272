// Stand-in for the Delta engine's UI scene: a full-screen panel that is opened and closed and takes gamepad commands; no renderer.
using System;
using System.Collections.Generic;
using System.Reflection;
using Delta.InputSystem.Buttons;
using Delta.UserInterface.Base;
using Delta.UserInterface.Commands;
using Delta.UserInterface.Controls;
using Delta.UserInterface.LayoutProperties;
using Delta.UserInterface.Materials;
using Delta.Utilities.Helpers;

namespace Delta.UserInterface.Scenes
{
	public class BaseScene : Panel
	{
		public BaseScene() : this(false)
		{
		}

		public BaseScene(bool constructFromContent) : base(constructFromContent)
		{
			HorizontalAlignment = HorizontalAlignmentType.Stretch;
			VerticalAlignment = VerticalAlignmentType.Stretch;
		}

		public Material Background { get; set; }
		public bool IsOpen { get; private set; }

		/// <summary>There is no screen: a scene (a popup, the on-screen keyboard) that opens or closes is logged.</summary>
		public virtual void Open()
		{
			if (!IsOpen)
			{
				Log.Info("Opened " + GetType().Name);
			}
			IsOpen = true;
			Visible = true;
		}

		public virtual void Close()
		{
			if (IsOpen)
			{
				Log.Info("Closed " + GetType().Name);
			}
			IsOpen = false;
			Visible = false;
		}

		/// <summary>
		/// The first shown, enabled control of the scene that is active, else null.
		/// </summary>
		public BaseControl GetActiveElement()
		{
			BaseControl active = null;
			ForEachElement(element =>
			{
				BaseControl control = element as BaseControl;
				if (control != null && control.Active && control.Enable)
				{
					active = control;
				}
				return active == null;
			}, true, false);
			return active;
		}

		/// <summary>
		/// A command for a button mapped in the command manager releases the mapped control; returns
		/// whether one was.
		/// </summary>
		protected virtual bool OnHandleInputCommand(BaseControl childControl, InputCommand command,
			BaseControl compareControl = null)
		{
			BaseControl control;
			if (!CommandManager.Instance.IsEnabled ||
				!CommandManager.Instance.GamePadControlMapping.TryGetValue(command.button, out control) ||
				control == null || !control.Visible || !control.Enable)
			{
				return false;
			}
			control.OnPressed(command.Position);
			control.OnReleased(command.Position);
			return true;
		}

		/// <summary>
		/// The command comes from the highlighted control, else from the active one (a page's bar button). A scene
		/// with no command handling of its own (the level test) is driven as a remote drives a plain screen: the
		/// d-pad moves the highlight over its shown, enabled buttons (in their order) and A presses the highlighted one.
		/// </summary>
		internal bool HandleInputCommand(InputCommand command)
		{
			if (GetType().GetMethod(nameof(OnHandleInputCommand), BindingFlags.Instance | BindingFlags.NonPublic).DeclaringType == typeof(BaseScene))
			{
				List<Button> buttons = new List<Button>();
				ForEachElement(element =>
				{
					Button button = element as Button;
					if (button != null && button.Enable)
					{
						buttons.Add(button);
					}
					return true;
				}, true, false);
				int index = buttons.IndexOf(BaseElement.HighlightedElement as Button);
				int step = command.button == GamePadButton.DPadDown || command.button == GamePadButton.DPadRight ? 1
					: command.button == GamePadButton.DPadUp || command.button == GamePadButton.DPadLeft ? -1 : 0;
				if (command.button == GamePadButton.A && index >= 0)
				{
					buttons[index].OnPressed(command.Position);
					buttons[index].OnReleased(command.Position);
					return true;
				}
				if (step != 0 && buttons.Count > 0)
				{
					BaseElement.HighlightedElement = buttons[index < 0 ? 0 : Math.Max(0, Math.Min(buttons.Count - 1, index + step))];
					Log.Info("Active control: " + BaseElement.HighlightedElement.GetType().Name + " \"" + ((Button)BaseElement.HighlightedElement).ButtonLabel.Text + "\"");
					return true;
				}
			}
			return OnHandleInputCommand(BaseElement.HighlightedElement ?? GetActiveElement(), command);
		}
	}
}
