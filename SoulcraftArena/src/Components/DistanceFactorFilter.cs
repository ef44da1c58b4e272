/*
 * Filters a unit list by each unit's distance from the caster in ComponentProperties. The
 * threshold is Value times Factor, each resolved through ParameterValue.GetValue with the
 * fallbacks 0 and 1, and CheckType picks the comparison. Clone copies the check and clones both
 * parameter values.
 */
using System.Collections.Generic;
using SoulcraftArena.Entities.Units;

namespace SoulcraftArena.Components
{
	/// <summary>
	/// Keeps the units whose distance from the caster compares by CheckType to Value times Factor.
	/// </summary>
	public class DistanceFactorFilter : BaseFilter
	{
		public CheckType CheckType { get; set; }

		public ParameterValue Value { get; set; }

		public ParameterValue Factor { get; set; }

		public DistanceFactorFilter ()
		{
			Value = new ParameterValue ();
			Factor = new ParameterValue ();
			Factor.Value = 1;
		}

		public override IList<BaseUnit> Filter (IList<BaseUnit> unitList)
		{
			BaseUnit caster = ComponentProperties.GetUnit (ComponentUnitType.Caster);
			if (caster == null)
			{
				// Without a caster there is nothing to measure from, so the input list itself
				// comes back unfiltered.
				return unitList;
			}

			// Example: Value 4 and Factor 1.5 give 6. With LessThan, a unit 5 away is kept and one
			// 6 away is dropped.
			float distanceToCheck = ParameterValue.GetValue (Value, ComponentProperties, 0) * ParameterValue.GetValue (Factor, ComponentProperties, 1);
			IList<BaseUnit> returnUnitList = new List<BaseUnit> ();
			foreach (BaseUnit unit in unitList)
			{
				float distance = (unit.Position - caster.Position).Length;
				bool keep = false;
				// A CheckType without a case here leaves keep false, so no unit passes.
				switch (CheckType)
				{
					case CheckType.MoreThan:
						keep = distance > distanceToCheck;
						break;
					case CheckType.LessThan:
						keep = distance < distanceToCheck;
						break;
					case CheckType.MoreOrEqualsThan:
						keep = distance >= distanceToCheck;
						break;
					case CheckType.LessOrEqualsThan:
						keep = distance <= distanceToCheck;
						break;
					case CheckType.Equals:
						keep = distance == distanceToCheck;
						break;
				}
				if (keep)
				{
					returnUnitList.Add (unit);
				}
			}

			return returnUnitList;
		}

		public override BaseFilter Clone ()
		{
			DistanceFactorFilter result = base.Clone () as DistanceFactorFilter;

			result.CheckType = CheckType;
			result.Value = Value.Clone () as ParameterValue;
			result.Factor = Factor.Clone () as ParameterValue;

			return result;
		}
	}
}
