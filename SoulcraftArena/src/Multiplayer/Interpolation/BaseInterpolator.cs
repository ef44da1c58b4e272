/*
 * Base for per-tick interpolators: SetTarget stores the target, subclasses also set changePerSec
 * from it, and Interpolate steps a value toward that target while Enabled is set.
 */
using Delta.Utilities.Datatypes;
using Delta.Utilities.Helpers;

namespace SoulcraftArena.Multiplayer.Interpolation
{
	public abstract class BaseInterpolator<T>
	{
		public bool Enabled;
		protected T targetValue;
		public float InterpolationTime;
		public float changePerSec;

		public BaseInterpolator()
		{
			Enabled = false;
			InterpolationTime = 0.0f;
		}

		public virtual void SetTarget(T targetValue, T initialValue)
		{
			this.targetValue = targetValue;
		}

		public abstract T Interpolate(T currentValue);
	}
}
