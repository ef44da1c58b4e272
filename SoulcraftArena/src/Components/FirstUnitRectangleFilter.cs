/*
 * Keeps the units inside a rectangle laid out in front of the caster along the direction toward
 * the first unit in the list. For each unit, the rectangle is grown by that unit's hit radius.
 * Width and Radius (the length) fall back to 0.3 and 1.0 and pass through their multipliers.
 * RadiusOffset and WidthOffset shift where the rectangle starts. The four parameters are saved to
 * XML, streamed in client mode in a fixed order and deep-copied by Clone.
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
	public class FirstUnitRectangleFilter : BaseFilter
	{
		private const string RadiusProperty = "Radius";
		private const string WidthProperty = "Width";
		private const string RadiusOffsetProperty = "RadiusOffset";
		private const string WidthOffsetProperty = "WidthOffset";
		
		public ParameterValue Radius { get; set; }
		public ParameterValue Width { get; set; }
		public ParameterValue RadiusOffset { get; set; }
		public ParameterValue WidthOffset { get; set; }

		public FirstUnitRectangleFilter()
		{
			Radius = new ParameterValue ();
			Width = new ParameterValue ();
			RadiusOffset = new ParameterValue ();
			WidthOffset = new ParameterValue();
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

			Vector direction = caster.Position - firstUnit.Position;
			direction.Normalize ();

			// Flips the caster-from-first-unit vector so that it points from the caster toward the
			// first unit.
			direction = AngleHelper.DirectionFromAngle (AngleHelper.AngleFromDirection (direction) + 180.0f);
			// The cross product with UnitZ gives the horizontal perpendicular. For example, a
			// direction of (1,0,0) gives right = (0,1,0).
			Vector right = Vector.Cross (Vector.UnitZ, direction);
			
			direction.Normalize ();
			right.Normalize ();
			
			// The third argument is the fallback passed to GetValue: 0.3 for the width and 1.0 for
			// the length.
			float width = ComponentProperties.GetMultiplier (ParameterValue.GetValue (Width, ComponentProperties, 0.3f), ComponentMultiplierType.RectangleWidth);
            float radius = ComponentProperties.GetMultiplier (ParameterValue.GetValue (Radius, ComponentProperties, 1.0f), ComponentMultiplierType.ConeRadius);
            // RadiusOffset falls back to the resolved radius, so by default the rectangle starts
            // one radius ahead of the caster and spans from radius to 2 * radius. WidthOffset
            // shifts the start against the right vector.
            Vector position = caster.Position + direction * ParameterValue.GetValue (RadiusOffset, ComponentProperties, radius) -
			               right * ParameterValue.GetValue (WidthOffset, ComponentProperties);
		
			// point is the corner on the right side, half a width from the start. secondPoint is
			// that corner moved one radius forward, and thirdPoint is the corner across the width.
			// Example: with a start of (0,0), direction (1,0), right (0,1), width 0.3 and radius
			// 1, the corners are (0,0.15), (1,0.15) and (0,-0.15).
			Point point = position.ToPoint () + right.ToPoint () * (width / 2.0f);
			Point secondPoint = point + direction.ToPoint () * radius;
			Point thirdPoint = point - right.ToPoint () * width;
			
			foreach (BaseUnit unit in unitList)
			{
				float hitRadius = unit.HitRadius;
				
                // Each corner is pushed outward along both axes by hitRadius, back and right,
                // forward and right, and back and left. This widens and lengthens the rectangle by
                // hitRadius on every side, so units touching the edge still count.
                Point offsetPoint = point + (-direction + right).ToPoint() * hitRadius;
                Point offsetSecondPoint = secondPoint + (direction + right).ToPoint() * hitRadius;
                Point offsetThirdPoint = thirdPoint + (-direction - right).ToPoint() * hitRadius;
				// The unit's position is converted to a Point for the rectangle test against the
				// three grown corners.
				if (CollisionHelper.InsideRectangle (new Point (unit.Position), offsetPoint, offsetSecondPoint, offsetThirdPoint))
				{
					returnUnitList.Add (unit);	
				}
			}
			
			return returnUnitList;
		}

		public override XmlNode SaveToXml (XmlNode parentNode, XmlInfo info)
		{
			XmlNode thisNode = base.SaveToXml (parentNode, info);

			thisNode.AddAttribute (RadiusProperty, Radius.ToString ());
			thisNode.AddAttribute (WidthProperty, Width.ToString ());
			thisNode.AddAttribute (RadiusOffsetProperty, RadiusOffset.ToString ());
			thisNode.AddAttribute (WidthOffsetProperty, WidthOffset.ToString());
			
			return thisNode;
		}

		public override void LoadFromXml (XmlNode node, XmlInfo info)
		{
			base.LoadFromXml (node, info);

			Radius = ParameterValue.Parse (node.GetAttribute (RadiusProperty));
			Width = ParameterValue.Parse (node.GetAttribute (WidthProperty));
			RadiusOffset = ParameterValue.Parse (node.GetAttribute (RadiusOffsetProperty));
			WidthOffset = ParameterValue.Parse (node.GetAttribute (WidthOffsetProperty));
		}

		public override void WriteToStream (BinaryWriter writer, ReadWriteMode mode)
		{
			base.WriteToStream (writer, mode);
			
			if (mode == ReadWriteMode.Client)
			{
				// The order Radius, Width, RadiusOffset, WidthOffset must match the read order in
				// ReadFromStream.
				Radius.WriteToStream (writer, mode);
				Width.WriteToStream (writer, mode);
				RadiusOffset.WriteToStream (writer, mode);
				WidthOffset.WriteToStream (writer, mode);
			}
		}

		public override void ReadFromStream (BinaryReader reader, ReadWriteMode mode)
		{
			base.ReadFromStream (reader, mode);
			
			if (mode == ReadWriteMode.Client)
			{
				Radius.ReadFromStream (reader, mode);
				Width.ReadFromStream (reader, mode);
				RadiusOffset.ReadFromStream (reader, mode);
				WidthOffset.ReadFromStream (reader, mode);
			}
		}

		public override BaseFilter Clone ()
		{
			FirstUnitRectangleFilter result = base.Clone () as FirstUnitRectangleFilter;

			result.Radius = Radius.Clone() as ParameterValue;
			result.Width = Width.Clone() as ParameterValue;
			result.RadiusOffset = RadiusOffset.Clone () as ParameterValue;
			result.WidthOffset = WidthOffset.Clone () as ParameterValue;

			return result;
		}
	}
}
