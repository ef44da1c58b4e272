// Stand-in for the Delta engine's per-frame button states: turns what a driver holds down into Pressed, Down and Released.
using System.Collections.Generic;

namespace Delta.InputSystem.Devices
{
	internal class ButtonStates<T>
	{
		private readonly HashSet<T> down = new HashSet<T>();
		private Dictionary<T, InputState> states = new Dictionary<T, InputState>();

		/// <summary>Buttons that are not None in this frame, with their states.</summary>
		internal Dictionary<T, InputState> Active { get { return states; } }

		internal void Set(T button, bool isDown)
		{
			if (isDown)
			{
				down.Add(button);
			}
			else
			{
				down.Remove(button);
			}
		}

		internal InputState Get(T button)
		{
			InputState state;
			return states.TryGetValue(button, out state) ? state : InputState.None;
		}

		internal bool IsHeld(T button)
		{
			InputState state = Get(button);
			return state == InputState.Pressed || state == InputState.Down;
		}

		/// <summary>Starts a frame: Pressed when a button went down, Down while held, Released the frame it comes up.
		/// Returns whether a button went down.</summary>
		internal bool Update()
		{
			Dictionary<T, InputState> next = new Dictionary<T, InputState>();
			bool anyPressed = false;
			foreach (KeyValuePair<T, InputState> pair in states)
			{
				if (!down.Contains(pair.Key) && pair.Value != InputState.Released)
				{
					next[pair.Key] = InputState.Released;
				}
			}
			foreach (T button in down)
			{
				bool wasHeld = IsHeld(button);
				next[button] = wasHeld ? InputState.Down : InputState.Pressed;
				anyPressed |= !wasHeld;
			}
			states = next;
			return anyPressed;
		}
	}
}
