/*
 * Keeps the units inside a cone of unlimited length that starts at the caster and points toward
 * the first unit in the list, with its opening set by Angle. The order of the list matters,
 * because the unit at index 0 decides the direction. Angle is saved to XML, streamed in client
 * mode and deep-copied by Clone.
 */
using System.Collections.Generic;
using System.IO;
using Delta.Utilities.Datatypes;
using Delta.Utilities.Xml;
using SoulcraftArena.Entities.Units;
using SoulcraftArena.Helpers;
using SoulcraftArenaServerDatatypes;

namespace SoulcraftArena.Components
{
	public class FirstUnitConeFilter : BaseFilter
	{
		private const string AngleProperty = "Angle";
		
		public ParameterValue Angle { get; set; }

		public FirstUnitConeFilter()
		{
			Angle = new ParameterValue ();
		}

		public override IList<BaseUnit> Filter (IList<BaseUnit> unitList)
		{
			// With no caster or an empty list, the input list instance is returned unchanged.
			BaseUnit caster = ComponentProperties.GetUnit (ComponentUnitType.Caster);
			if (caster == null)
			{
				return unitList;
			}

			if (unitList.Count == 0)
			{
				return unitList;
			}
				
			BaseUnit firstUnit = unitList [0];
			
			IList<BaseUnit> returnUnitList = new List<BaseUnit> ();

			// This vector points from the first unit to the caster. Adding 180 degrees to its
			// angle flips it so that it points from the caster toward the first unit.
			Vector direction = caster.Position - firstUnit.Position;
			direction.Normalize ();

			direction = AngleHelper.DirectionFromAngle (AngleHelper.AngleFromDirection (direction) + 180.0f);
			
			foreach (BaseUnit unit in unitList)
			{
				// Angle is resolved again for each unit, against the current component properties.
				if (CollisionHelper.InsideUnlimitedSlice (caster.Position, direction, ParameterValue.GetValue (Angle, ComponentProperties), unit.Position))
				{
					returnUnitList.Add (unit);	
				}
			}
			
			return returnUnitList;
		}

		public override XmlNode SaveToXml (XmlNode parentNode, XmlInfo info)
		{
			XmlNode thisNode = base.SaveToXml (parentNode, info);

			thisNode.AddAttribute (AngleProperty, Angle.ToString ());
			
			return thisNode;
		}

		public override void LoadFromXml (XmlNode node, XmlInfo info)
		{
			base.LoadFromXml (node, info);

			Angle = ParameterValue.Parse (node.GetAttribute (AngleProperty));
		}

		public override void WriteToStream (BinaryWriter writer, ReadWriteMode mode)
		{
			base.WriteToStream (writer, mode);
			
			if (mode == ReadWriteMode.Client)
			{
				Angle.WriteToStream (writer, mode);
			}
		}

		public override void ReadFromStream (BinaryReader reader, ReadWriteMode mode)
		{
			base.ReadFromStream (reader, mode);
			
			if (mode == ReadWriteMode.Client)
			{
				Angle.ReadFromStream (reader, mode);
			}
		}

		public override BaseFilter Clone ()
		{
			FirstUnitConeFilter result = base.Clone () as FirstUnitConeFilter;

			result.Angle = Angle.Clone() as ParameterValue;

			return result;
		}
	}
}
