/*
 * Linear blend: amount 0 gives from, 1 gives to, and 0.5 gives the midpoint.
 */
using Delta.Utilities.Datatypes;

namespace SoulcraftArena.Engine.Interpolators
{
	/// <summary>Straight blend of two floats.</summary>
	public class FloatInterpolator : IInterpolator<float>
	{
		public float Interpolate(float from, float to, float amount)
		{
			return from + (to - from) * amount;
		}
	}
}
