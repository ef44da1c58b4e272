/*
 * Turns a direction vector toward a target direction at a fixed angular rate, which SetTarget sets
 * from the angle between the initial and target directions.
 */
using Delta.Engine;
using Delta.Utilities.Datatypes;
using Delta.Utilities.Helpers;
using SoulcraftArena.Helpers;

namespace SoulcraftArena.Multiplayer.Interpolation
{
	public class MultiplayerDirectionInterpolator : BaseInterpolator<Vector>
	{
		public MultiplayerDirectionInterpolator()
		{
			
		}

		public override void SetTarget(Vector target, Vector initialValue)
		{
			base.SetTarget(target, initialValue);

			// The rate is the whole initial-to-target angle, so a turn from the initial direction
			// ends once the accumulated Time.TickDelta reaches about one.
			changePerSec = AngleHelper.DeltaBetweenAngles(AngleHelper.AngleFromDirection(target), AngleHelper.AngleFromDirection(initialValue));
		}

		public override Vector Interpolate(Vector currentValue)
		{
			if (!Enabled)
			{
				return currentValue;
			}

			float change = MathHelper.Abs(changePerSec);

			float oldAngle = AngleHelper.AngleFromDirection(currentValue);
			float targetAngle = AngleHelper.AngleFromDirection(targetValue);
			
			float delta = AngleHelper.DeltaBetweenAngles(oldAngle, targetAngle);
			
			if (MathHelper.Abs(delta) >= change * Time.TickDelta)
			{
				// changePerSec may be signed, so only its magnitude is used and Sign(delta)
				// picks the turn direction.
				targetAngle = oldAngle + MathHelper.Sign(delta) * change * Time.TickDelta;
			}
			else
			{
				// When the remaining angle fits in one tick's step, the exact target is returned,
				// and Enabled stays set, unlike in PositionInterpolator.
				return targetValue;
			}
			
			return AngleHelper.DirectionFromAngle(targetAngle);
		}
	}
}
