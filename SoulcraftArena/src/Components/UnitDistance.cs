using System;
using SoulcraftArena.Entities.Units;

namespace SoulcraftArena.Components
{
	/// <summary>
	/// A unit with its distance (or squared distance) to a point; sorts nearest first.
	/// </summary>
	public class UnitDistance : IComparable<UnitDistance>
	{
		public BaseUnit Unit { get; private set; }

		public float Distance { get; private set; }

		public UnitDistance(BaseUnit unit, float distance)
		{
			Unit = unit;
			Distance = distance;
		}

		public int CompareTo(UnitDistance other)
		{
			return Distance.CompareTo(other.Distance);
		}
	}
}
