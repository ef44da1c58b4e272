// Stand-in for the Delta engine's UI control base: pointer and command input raise its events; no renderer.
using System;
using Delta.InputSystem.interfaces;
using Delta.UserInterface.Base;
using Delta.UserInterface.Materials;
using Delta.Utilities.Datatypes;

namespace Delta.UserInterface.Controls
{
	public delegate void ControlEvent(BaseControl sender);

	public enum ControlState
	{
		Default,
		None,
		Idle,
		Active,
		Pressed,
		PressedDown,
		Dragging,
	}

	/// <summary>
	/// An element that takes input: a press on it raises Pressed, lifting the press over it
	/// raises Released, and two releases within DoubleClickMilliseconds also DoubleClicked. As an
	/// IButton it can stand for an input action while pressed.
	/// </summary>
	public class BaseControl : BaseElement, IComparable<BaseControl>, IButton
	{
		internal const long DoubleClickMilliseconds = 300;

		public BaseControl() : this(false)
		{
		}

		public BaseControl(bool constructFromContent) : base(constructFromContent)
		{
			HandleInput = true;
			Enable = true;
			Selectable = true;
			DefaultMaterial = new Material("");
			ActiveMaterial = new Material("");
			DisabledMaterial = new Material("");
			HighlightMaterial = new Material("");
			HoveredMaterial = new Material("");
			PressedMaterial = new Material("");
		}

		public event ControlEvent Pressed;
		public event ControlEvent Released;
		public event ControlEvent DoubleClicked;

		public bool Enable { get; set; }
		public bool Selectable { get; set; }
		public ControlState ControlState { get; set; }
		public Material HighlightMaterial { get; set; }
		public Material HoveredMaterial { get; set; }
		public Material PressedMaterial { get; set; }

		public virtual bool IsPressed
		{
			get
			{
				return ControlState == ControlState.Pressed || ControlState == ControlState.PressedDown ||
					ControlState == ControlState.Dragging;
			}
		}

		public void RemoveAllEventHandlers()
		{
			Pressed = null;
			Released = null;
			DoubleClicked = null;
			RemoveOwnEventHandlers();
		}

		/// <summary>
		/// Controls with events of their own drop those here too.
		/// </summary>
		protected virtual void RemoveOwnEventHandlers()
		{
		}

		public int CompareTo(BaseControl other)
		{
			return other == null ? 1 : string.CompareOrdinal(Identifier, other.Identifier);
		}

		protected internal virtual void OnPressed(Point screenPosition)
		{
			ControlState = ControlState.PressedDown;
			if (Pressed != null)
			{
				Pressed(this);
			}
		}

		protected internal virtual void OnReleased(Point screenPosition)
		{
			ControlState = ControlState.Default;
			if (Released != null)
			{
				Released(this);
			}
		}

		protected internal virtual void OnDoubleClicked()
		{
			if (DoubleClicked != null)
			{
				DoubleClicked(this);
			}
		}

		/// <summary>
		/// The pointer moved while holding this control down.
		/// </summary>
		internal virtual void OnDragged(Point screenPosition)
		{
		}

		/// <summary>
		/// A pointer press released off the control only ends the press.
		/// </summary>
		internal void CancelPress()
		{
			ControlState = ControlState.Default;
		}
	}
}
