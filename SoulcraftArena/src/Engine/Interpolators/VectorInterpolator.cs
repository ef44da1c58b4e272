/*
 * Componentwise straight blend: from (0,0,0) to (4,2,0) at amount 0.25 gives (1,0.5,0).
 */
using Delta.Utilities.Datatypes;

namespace SoulcraftArena.Engine.Interpolators
{
	/// <summary>Straight blend of two positions.</summary>
	public class VectorInterpolator : IInterpolator<Vector>
	{
		public Vector Interpolate(Vector from, Vector to, float amount)
		{
			return from + (to - from) * amount;
		}
	}
}
