using System.Collections.Generic;
using System.IO;
using Delta;
using Delta.Utilities.Datatypes;
using Delta.Utilities.Helpers;
using Delta.Utilities.Xml;
using SoulcraftArena.Engine;
using SoulcraftArena.Entities.Units;
using SoulcraftArena.Helpers;
using SoulcraftArenaServerDatatypes;

namespace SoulcraftArena.Components
{
	/// <summary>
	/// Targets all units in a rectangle
	/// </summary>
	public class RectangleTargetComponent : BaseTargetComponent
	{
		#region Constants

		private const string RadiusProperty = "Radius";

		private const string WidthProperty = "Width";

		private const string MaxEnemiesProperty = "MaxEnemies";

		private const string RadiusOffsetProperty = "RadiusOffset";

		private const string WidthOffsetProperty = "WidthOffset";

		#endregion

		#region Fields/Properties

		private MaxUnitsFilter maxUnitFilter;

		private TeamFilter teamFilter;

		/// <summary>
		/// Determines the handling of this component towards the server
		/// </summary>
		public override ServerSynchronizationMode ServerSynchronizationMode
		{
			// Targeting is handled by the server, so the unit list is decided there.
			get { return ServerSynchronizationMode.HandleByServer; }
		}

		/// <summary>
		/// The length of the rectangle
		/// </summary>
		public ParameterValue Radius
		{
			get;
			set;
		}

		/// <summary>
		/// The width of the rectangle
		/// </summary>
		public ParameterValue Width
		{
			get;
			set;
		}

		/// <summary>
		/// Offsets starting point along radius
		/// </summary>
		public ParameterValue RadiusOffset
		{
			get;
			set;
		}

		/// <summary>
		/// Offsets starting point along width
		/// </summary>
		public ParameterValue WidthOffset
		{
			get;
			set;
		}

		#endregion

		#region Constructor

		/// <summary>
		/// Creates a new rectangle target component
		/// </summary>
		public RectangleTargetComponent()
			: base()
		{
			Radius = new ParameterValue();
			Width = new ParameterValue();
			RadiusOffset = new ParameterValue();
			WidthOffset = new ParameterValue();
			maxUnitFilter = new MaxUnitsFilter();
			teamFilter = new TeamFilter();
			// The default filters make enemies-only targeting with a MaxEnemies cap, and the cap
			// is what the MaxEnemies attribute saves.
			maxUnitFilter.Count = new ParameterInteger();
			teamFilter.KeepAllies.Value = false;
			teamFilter.KeepEnemies.Value = true;
		}

		#endregion

		#region Methods

		/// <summary>
		/// Gets all the units in a radius up to a maximum
		/// </summary>
		protected override void FillUnitList()
		{
			// Base filling runs first; the units found here are added to whatever it produced.
			base.FillUnitList();

			BaseUnit caster = ComponentProperties.GetUnit(ComponentUnitType.Caster);
			// Without a caster or a level there is nothing to search, so the list stays as the
			// base left it.
			if (caster == null || caster.ParentLevel == null)
			{
				return;
			}
			List<UnitDistance> unitsInRectangle = new List<UnitDistance>();

			// Creates the rectangle.
			Vector targetPosition = ComponentProperties.GetVector(ComponentVectorType.TargetPosition);
			Vector direction = ComponentProperties.GetVector(ComponentVectorType.Direction);
			// Right is taken before normalizing and then normalized itself, so a zero direction
			// gives a degenerate rectangle.
			Vector right = Vector.Cross(Vector.UnitZ, direction);
			direction.Normalize();
			right.Normalize();
			// Defaults apply when unset: width 0.3 and length 1, before multipliers. The length
			// uses the cone radius multiplier.
			float width = ComponentProperties.GetMultiplier(ParameterValue.GetValue(Width, ComponentProperties, 0.3f), ComponentMultiplierType.RectangleWidth);
			float radius = ComponentProperties.GetMultiplier(ParameterValue.GetValue(Radius, ComponentProperties, 1), ComponentMultiplierType.ConeRadius);

			// The offset along the direction defaults to the full length, so an unset RadiusOffset
			// starts the rectangle one length ahead of the target.
			Vector rectanglePosition = targetPosition + direction * ParameterValue.GetValue(RadiusOffset, ComponentProperties, radius) - right * ParameterValue.GetValue(WidthOffset, ComponentProperties, 0);
			// The near edge is centered on rectanglePosition: topLeft lies half a width to the
			// right, and bottomLeft a full width back.
			Point topLeft = rectanglePosition.ToPoint() + right.ToPoint() * (width / 2);
			Point topRight = topLeft + direction.ToPoint() * radius;
			Point bottomLeft = topLeft - right.ToPoint() * (width);

			// Adds units to the unitsInRectangle.
			caster.ParentLevel.ForEachEntity2D((entity) =>
			{
				BaseUnit unit = entity as BaseUnit;
				if (unit != null && unit.IsActive && !unit.IsDead && unit != caster)
				{
					float unitRadius = unit.HitRadius;
					// Each corner is pushed outward by the unit's hit radius, so units touching
					// the edge still count.
					Point unitTopLeft = topLeft + (-direction + right).ToPoint() * unitRadius;
					Point unitTopRight = topRight + (direction + right).ToPoint() * unitRadius;
					Point unitBottomLeft = bottomLeft + (-direction - right).ToPoint() * unitRadius;

					if (CollisionHelper.InsideRectangle(new Point(unit.Position), unitTopLeft, unitTopRight, unitBottomLeft))
					{
						// Squared distance from the rectangle start orders targets nearest-first
						// without a square root.
						float distanceSquared = (unit.Position - rectanglePosition).LengthSquared;
						unitsInRectangle.Add(new UnitDistance(unit, distanceSquared));
					}
				}
				// Returning true keeps the search going, so every unit in range is checked.
				return true;
			}, rectanglePosition + direction * (radius / 2), MathHelper.Sqrt(width * width + radius * radius) / 2);

			if (unitsInRectangle.Count > 0)
			{
				// Sorting relies on UnitDistance comparing by distance, so MaxUnitsFilter keeps
				// the nearest units.
				unitsInRectangle.Sort();
			}

			foreach (UnitDistance unitDistance in unitsInRectangle)
			{
				UnitList.Add(unitDistance.Unit);
			}
			if (!FilterList.Contains(maxUnitFilter))
			{
				// Each insert goes to the front, so the team filter ends up first and the max
				// filter second; enemies are chosen before the cap is applied.
				FilterList.Insert(0, maxUnitFilter);
			}
			if (!FilterList.Contains(teamFilter))
			{
				FilterList.Insert(0, teamFilter);
			}
		}

		/// <summary>
		/// Save this component to xml
		/// </summary>
		/// <param name="parentNode">The node to save this component to</param>
		/// <param name="info">General file info</param>
		/// <returns>The created xml node</returns>
		public override XmlNode SaveToXml(XmlNode parentNode, XmlInfo info)
		{
			XmlNode node = base.SaveToXml(parentNode, info);
			node.AddAttribute(RadiusProperty, Radius.ToString());
			node.AddAttribute(WidthProperty, Width.ToString());
			// MaxEnemies is stored on the inner filter's Count, so it keeps its own name in the
			// XML.
			node.AddAttribute(MaxEnemiesProperty, maxUnitFilter.Count.ToString());
			node.AddAttribute(RadiusOffsetProperty, RadiusOffset.ToString());
			node.AddAttribute(WidthOffsetProperty, WidthOffset.ToString());
			return node;
		}

		/// <summary>
		/// Load this component from xml
		/// </summary>
		/// <param name="node">The node to load this component from</param>
		/// <param name="info">General file info</param>
		public override void LoadFromXml(XmlNode node, XmlInfo info)
		{
			base.LoadFromXml(node, info);
			Radius = ParameterValue.Parse(node.GetAttribute(RadiusProperty, false));
			Width = ParameterValue.Parse(node.GetAttribute(WidthProperty, false));
			maxUnitFilter.Count = ParameterInteger.Parse(node.GetAttribute(MaxEnemiesProperty, false));
			RadiusOffset = ParameterValue.Parse(node.GetAttribute(RadiusOffsetProperty, false));
			WidthOffset = ParameterValue.Parse(node.GetAttribute(WidthOffsetProperty, false));
		}

		/// <summary>
		/// Writes properties to the given stream
		/// </summary>
		/// <param name="writer">The stream to write to</param>
		/// <param name="mode">The operation the client is performing (Normal, OnJoin, ...)</param>
		public override void WriteToStream(BinaryWriter writer, ReadWriteMode mode)
		{
			base.WriteToStream(writer, mode);
			if (mode == ReadWriteMode.Normal)
			{
				Radius.WriteToStream(writer, mode);
				Width.WriteToStream(writer, mode);
				// The stream order Radius, Width, MaxEnemies, RadiusOffset, WidthOffset must match
				// ReadFromStream.
				maxUnitFilter.Count.WriteToStream(writer, mode);
				RadiusOffset.WriteToStream(writer, mode);
				WidthOffset.WriteToStream(writer, mode);
			}
		}

		/// <summary>
		/// Reads properties from the given stream
		/// </summary>
		/// <param name="reader">The stream to read from</param>
		/// <param name="mode">The operation the client is performing (Normal, OnJoin, ...)</param>
		public override void ReadFromStream(BinaryReader reader, ReadWriteMode mode)
		{
			base.ReadFromStream(reader, mode);
			if (mode == ReadWriteMode.Normal)
			{
				Radius.ReadFromStream(reader, mode);
				Width.ReadFromStream(reader, mode);
				maxUnitFilter.Count.ReadFromStream(reader, mode);
				RadiusOffset.ReadFromStream(reader, mode);
				WidthOffset.ReadFromStream(reader, mode);
			}
		}

		/// <summary>
		/// Clone method.
		/// </summary>
		/// <returns>A deep copy of this object</returns>
		public override BaseComponent Clone()
		{
			RectangleTargetComponent clone = base.Clone() as RectangleTargetComponent;
			clone.Radius = Radius.Clone() as ParameterValue;
			clone.Width = Width.Clone() as ParameterValue;
			// This sets Count on the clone's filter, which is assumed to come from base.Clone, and
			// only copies the parameter.
			clone.maxUnitFilter.Count = maxUnitFilter.Count.Clone() as ParameterInteger;
			clone.RadiusOffset = RadiusOffset.Clone() as ParameterValue;
			clone.WidthOffset = WidthOffset.Clone() as ParameterValue;
			return clone;
		}

		#endregion
	}
}
