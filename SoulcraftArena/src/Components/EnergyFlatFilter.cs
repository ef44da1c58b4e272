/*
 * Keeps the units whose Energy passes a configured comparison against a threshold. The threshold
 * is the Value parameter, resolved against ComponentProperties and passed through GetMultiplier
 * with the Value multiplier type. Unlike the caster-based filters, it needs no caster and always
 * returns a new list, which is empty when the input is empty. CheckType and Value are saved to
 * XML, streamed in client mode and copied by Clone.
 */
using System.Collections.Generic;
using System.IO;
using Delta.Utilities.Xml;
using SoulcraftArena.Entities.Units;
using SoulcraftArenaServerDatatypes;

namespace SoulcraftArena.Components
{
	public class EnergyFlatFilter : BaseFilter
	{
		private const string CheckTypeProperty = "CheckType";
		private const string ValueProperty = "Value";

		public CheckType CheckType { get; set; }

		public ParameterValue Value { get; set; }

		public EnergyFlatFilter()
		{
			Value = new ParameterValue ();
		}
		
		public override IList<BaseUnit> Filter (IList<BaseUnit> unitList)
		{
			IList<BaseUnit> returnUnitList = new List<BaseUnit> ();
			// The threshold is resolved once, before the loop, and is shared by all units.
			float valueToCheck = ComponentProperties.GetMultiplier (ParameterValue.GetValue (Value, ComponentProperties), ComponentMultiplierType.Value);
			
			foreach (BaseUnit unit in unitList)
			{
				// A CheckType outside these five cases adds nothing, so every unit is dropped.
				// Equals uses exact float equality.
				switch (CheckType)
				{
					case CheckType.MoreThan:
						if (unit.Energy > valueToCheck)
						{
							returnUnitList.Add (unit);
						}
						break;
					case CheckType.LessThan:
						if (unit.Energy < valueToCheck)
						{
							returnUnitList.Add (unit);
						}
						break;
					case CheckType.MoreOrEqualsThan:
						if (unit.Energy >= valueToCheck)
						{
							returnUnitList.Add (unit);
						}
						break;
					case CheckType.LessOrEqualsThan:
						if (unit.Energy <= valueToCheck)
						{
							returnUnitList.Add (unit);
						}
						break;
					case CheckType.Equals:
						if (unit.Energy == valueToCheck)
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

			// Expects the enum member name written by SaveToXml. A name that is not a CheckType
			// member makes Enum.Parse throw.
			CheckType = (CheckType)System.Enum.Parse (typeof (CheckType), node.GetAttribute (CheckTypeProperty, false));
			Value = ParameterValue.Parse (node.GetAttribute (ValueProperty, false));
		}

		public override void WriteToStream (BinaryWriter writer, ReadWriteMode mode)
		{
			base.WriteToStream (writer, mode);
			if (mode == ReadWriteMode.Client)
			{
				// The Int32 CheckType is followed by Value. ReadFromStream relies on this same
				// order.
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
			// Value is deep-cloned so the copy and the original can be changed independently.
			EnergyFlatFilter result = base.Clone () as EnergyFlatFilter;

			result.Value = Value.Clone () as ParameterValue;
			result.CheckType = CheckType;
			
			return result;
		}
	}
}
