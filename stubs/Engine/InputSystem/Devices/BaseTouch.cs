// Stand-in for the Delta engine's touch screen: no real screen, a driver (or test) puts fingers down, moves and lifts them.
using System.Collections.Generic;
using Delta.InputSystem.Data;
using Delta.Utilities.Datatypes;

namespace Delta.InputSystem.Devices
{
	public class BaseTouch
	{
		/// <summary>Fingers the driver holds on the screen, by id, and where lifted fingers left it.</summary>
		private readonly Dictionary<int, Point> fingers = new Dictionary<int, Point>();
		private readonly Dictionary<int, Point> lifted = new Dictionary<int, Point>();

		/// <summary>Touches that are not None in this frame, oldest first.</summary>
		public List<TouchData> ActiveButtons { get; } = new List<TouchData>();

		/// <summary>The active touch at the index, or null.</summary>
		public TouchData GetActiveTouch(int index)
		{
			return index < ActiveButtons.Count ? ActiveButtons[index] : null;
		}

		/// <summary>Driver side: a finger is down at (or moved to) the position, or was lifted there.</summary>
		public void SetTouch(int finger, Point position, bool isDown)
		{
			if (isDown)
			{
				fingers[finger] = position;
				lifted.Remove(finger);
			}
			else if (fingers.Remove(finger))
			{
				lifted[finger] = position;
			}
		}

		internal InputState GetState(Buttons.TouchId touch)
		{
			return ActiveButtons.Count > 0 ? ActiveButtons[0].InputState : InputState.None;
		}

		internal bool Update()
		{
			ActiveButtons.RemoveAll(touch => touch.InputState == InputState.Released);
			foreach (TouchData touch in ActiveButtons)
			{
				Point position;
				if (fingers.TryGetValue(touch.Id, out position))
				{
					touch.InputState = InputState.Down;
					touch.Position = position;
				}
				else
				{
					touch.InputState = InputState.Released;
					touch.Position = lifted.TryGetValue(touch.Id, out position) ? position : touch.Position;
				}
			}
			lifted.Clear();
			bool began = false;
			foreach (KeyValuePair<int, Point> finger in fingers)
			{
				if (!ActiveButtons.Exists(touch => touch.Id == finger.Key))
				{
					ActiveButtons.Add(new TouchData { Id = finger.Key, Position = finger.Value, InputState = InputState.Pressed });
					began = true;
				}
			}
			return began;
		}
	}
}
