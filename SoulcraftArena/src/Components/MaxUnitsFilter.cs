using System.Collections.Generic;
using System.IO;
using Delta.Utilities.Xml;
using SoulcraftArena.Entities.Units;
using SoulcraftArenaServerDatatypes;

namespace SoulcraftArena.Components
{
	/// <summary>
	/// Limits units to a size
	/// </summary>
	public class MaxUnitsFilter : BaseFilter
	{
		#region Constants

		private const string CountProperty = "Count";

		/// <summary>
		/// Used when Count resolves to no value, so five units are kept before multipliers.
		/// </summary>
		private const int DefaultCount = 5;

		#endregion

		#region Fields/Properties

		/// <summary>
		/// The count to restrict the unit list size to
		/// </summary>
		public ParameterInteger Count
		{
			get;
			set;
		}

		#endregion

		#region Constructor

		/// <summary>
		/// Default constructor
		/// </summary>
		public MaxUnitsFilter()
			: base()
		{
			Count = new ParameterInteger();
		}

		#endregion

		#region Methods

		/// <summary>
		/// Restricts the given unit list to the count
		/// </summary>
		/// <param name="unitList">The units to filter</param>
		/// <returns>The filtered units</returns>
		public override IList<BaseUnit> Filter(IList<BaseUnit> unitList)
		{
			IList<BaseUnit> newList = new List<BaseUnit>();
			// The unit count multiplier scales the limit and the result is truncated to int.
			// Example: 5 times 1.5 gives 7.
			int maxUnitCount = (int)ComponentProperties.GetMultiplier(ParameterInteger.GetValue(Count, ComponentProperties, DefaultCount), ComponentMultiplierType.UnitCount);
			// A limit of zero or less yields an empty list, and lists shorter than the limit come
			// through whole.
			for (int i = 0; i < maxUnitCount; i++)
			{
				if (i >= unitList.Count)
				{
					break;
				}
				// Units are kept in incoming order, so earlier filters or sorting decide which
				// units survive.
				newList.Add(unitList[i]);
			}
			return newList;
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
			// This attribute name is also what LoadFromXml reads, so both must stay in sync.
			node.AddAttribute(CountProperty, Count.ToString());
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
			Count = ParameterInteger.Parse(node.GetAttribute(CountProperty, false));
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
				// Count is synced only in Normal mode, and must be read back under the same
				// condition.
				Count.WriteToStream(writer, mode);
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
				Count.ReadFromStream(reader, mode);
			}
		}

		/// <summary>
		/// Clone method.
		/// </summary>
		/// <returns>A deep copy of this object</returns>
		public override BaseFilter Clone()
		{
			MaxUnitsFilter clone = base.Clone() as MaxUnitsFilter;
			clone.Count = Count.Clone() as ParameterInteger;
			return clone;
		}

		#endregion
	}
}
