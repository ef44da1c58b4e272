/*
 * Filters a unit list down to the units whose distance from the component's target position passes
 * a configured comparison against a threshold. The threshold is the Value parameter, resolved
 * against ComponentProperties and then passed through GetMultiplier with the Value multiplier
 * type. The comparison kind and the threshold are saved as XML attributes and, in client mode
 * only, written to a binary stream, where the read order must match the write order. Clone copies
 * both settings onto the base clone.
 */
using System.Collections.Generic;
using System.IO;
using Delta.Utilities.Xml;
using SoulcraftArena.Entities.Units;
using SoulcraftArena.Skills;
using SoulcraftArenaServerDatatypes;

namespace SoulcraftArena.Components
{
	public class DistanceToComponentFilter : BaseFilter
	{
		private const string CheckTypeProperty = "CheckType";
		private const string ValueProperty = "Value";

		public CheckType CheckType { get; set; }

		public ParameterValue Value { get; set; }

		public DistanceToComponentFilter ()
		{
			Value = new ParameterValue ();
		}

		public override IList<BaseUnit> Filter (IList<BaseUnit> unitList)
		{
			// The caster is only a guard here: distances are measured from the target position,
			// not from the caster. Without a caster the same input list instance is returned
			// unfiltered.
			BaseUnit caster = ComponentProperties.GetUnit (ComponentUnitType.Caster);
			if (caster == null)
			{
				return unitList;
			}
			
			IList<BaseUnit> returnUnitList = new List<BaseUnit> ();
			// The threshold is computed once per call, so every unit in the list is compared
			// against the same number.
			float distanceToCheck = ComponentProperties.GetMultiplier (ParameterValue.GetValue (Value, ComponentProperties), ComponentMultiplierType.Value);
			Delta.Utilities.Datatypes.Vector targetPosition = ComponentProperties.GetVector (ComponentVectorType.TargetPosition);
			
			foreach (BaseUnit unit in unitList)
			{
				// A CheckType value that matches none of these cases adds no unit, so the result
				// is empty. Equals compares floats exactly, so only a distance identical to the
				// threshold passes.
				switch (CheckType)
				{
					case CheckType.MoreThan:
						if ((unit.Position - targetPosition).Length > distanceToCheck)
						{
							returnUnitList.Add (unit);
						}
						break;
					case CheckType.LessThan:
						if ((unit.Position - targetPosition).Length < distanceToCheck)
						{
							returnUnitList.Add (unit);
						}
						break;
					case CheckType.MoreOrEqualsThan:
						if ((unit.Position - targetPosition).Length >= distanceToCheck)
						{
							returnUnitList.Add (unit);
						}
						break;
					case CheckType.LessOrEqualsThan:
						if ((unit.Position - targetPosition).Length <= distanceToCheck)
						{
							returnUnitList.Add (unit);
						}
						break;
					case CheckType.Equals:
						if ((unit.Position - targetPosition).Length == distanceToCheck)
						{
							returnUnitList.Add (unit);
						}
						break;
				}
			}

			return returnUnitList;
		}

		public override XmlNode SaveToXml (XmlNode parentNode, XmlInfo info)
		{
			XmlNode thisNode = base.SaveToXml (parentNode, info);

			thisNode.AddAttribute (CheckTypeProperty, CheckType.ToString ());
			thisNode.AddAttribute (ValueProperty, Value.ToString ());
			
			return thisNode;
		}

		public override void LoadFromXml (XmlNode node, XmlInfo info)
		{
			base.LoadFromXml (node, info);
			
			// Parses the enum member name that SaveToXml writes with ToString. A string that names
			// no CheckType member makes Enum.Parse throw.
			CheckType = (CheckType)System.Enum.Parse (typeof (CheckType), node.GetAttribute (CheckTypeProperty, false));
			Value = ParameterValue.Parse (node.GetAttribute (ValueProperty, false));
		}

		public override void WriteToStream (BinaryWriter writer, ReadWriteMode mode)
		{
			base.WriteToStream (writer, mode);
			if (mode == ReadWriteMode.Client)
			{
				// CheckType is written as an Int32 and then Value is written. ReadFromStream reads
				// them back in the same order, and this order must stay in step.
				writer.Write ((int)CheckType);
				Value.WriteToStream (writer, mode);
			}
		}

		public override void ReadFromStream (BinaryReader reader, ReadWriteMode mode)
		{
			base.ReadFromStream (reader, mode);
			if (mode == ReadWriteMode.Client)
			{
				CheckType = (CheckType)reader.ReadInt32 ();
				Value.ReadFromStream (reader, mode);
			}
		}

		public override BaseFilter Clone ()
		{
			// Value is cloned rather than shared, so editing the copy's parameter leaves this
			// filter unchanged.
			DistanceToComponentFilter result = base.Clone () as DistanceToComponentFilter;

			result.Value = Value.Clone () as ParameterValue;
			result.CheckType = CheckType;

			return result;
		}
	}
}
