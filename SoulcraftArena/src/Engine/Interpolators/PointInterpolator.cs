using Delta.Utilities.Datatypes;

namespace SoulcraftArena.Engine.Interpolators
{
	/// <summary>Straight blend of two screen points.</summary>
	public class PointInterpolator : IInterpolator<Point>
	{
		public Point Interpolate(Point from, Point to, float amount)
		{
			return from + (to - from) * amount;
		}
	}
}
