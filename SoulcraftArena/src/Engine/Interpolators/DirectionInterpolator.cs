using Delta.Utilities.Datatypes;
using SoulcraftArena.Helpers;

namespace SoulcraftArena.Engine.Interpolators
{
	/// <summary>
	/// Blends orientations (angles in degrees per axis) along the shorter turn, so 350 to 10 passes
	/// through 0 and not 180.
	/// </summary>
	public class DirectionInterpolator : IInterpolator<Vector>
	{
		public Vector Interpolate(Vector from, Vector to, float amount)
		{
			return new Vector(
				from.X + AngleHelper.DeltaBetweenAngles(from.X, to.X) * amount,
				from.Y + AngleHelper.DeltaBetweenAngles(from.Y, to.Y) * amount,
				from.Z + AngleHelper.DeltaBetweenAngles(from.Z, to.Z) * amount);
		}
	}
}
