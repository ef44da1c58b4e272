/*
 * Moves a position in a straight line toward the target at 75% of the initial gap per time unit,
 * and disables itself when it lands on the target.
 */
using System;
using Delta.Engine;
using Delta.Utilities.Datatypes;

namespace SoulcraftArena.Multiplayer.Interpolation
{
	public class PositionInterpolator : BaseInterpolator<Vector>
	{
		public Vector CurrentValue;
		public Vector ServerValue;

		public PositionInterpolator()
		{
		
		}

		public override void SetTarget(Vector target, Vector initialValue)
		{
			base.SetTarget(target, initialValue);

			changePerSec = (target - initialValue).Length;
		}

		public override Vector Interpolate(Vector currentValue)
		{
			if (!Enabled)
			{
				return currentValue;
			}

			// These two fields only record the last inputs and do not affect the result.
			CurrentValue = currentValue;
			ServerValue = targetValue;

			float change = changePerSec * 0.75f;
			Vector delta = targetValue - currentValue;

			// Example: changePerSec 4 and TickDelta 0.5 give a step of 3 * 0.5 = 1.5, so a
			// remaining gap of 1.2 snaps to the target.
			if (delta.Length <= change * Time.TickDelta)
			{
				currentValue = targetValue;
				Enabled = false;
				return targetValue;
			}
			
			delta.Normalize();
			return currentValue + delta * (change * Time.TickDelta);
		}
	}
}
