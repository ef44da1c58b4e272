using System.Globalization;
using System.IO;
using Delta;
using Delta.Utilities.Xml;
using SoulcraftArenaServerDatatypes;

namespace SoulcraftArena.Components
{
	/// <summary>
	/// A component that toggles its children based on whether the current level is equal to the level property. If the level is 0, it will ignore the comparison, which helps builders that don't care about which level is set
	/// </summary>
	public class LevelComponent : BaseListStructureComponent
	{
		#region Fields/Properties

		private const string LevelProperty = "Level";

		#endregion

		#region Fields/Properties

		/// <summary>
		/// The level to compare
		/// </summary>
		public ParameterInteger Level
		{
			get;
			set;
		}

		#endregion

		#region Constructor

		/// <summary>
		/// Default constructor
		/// </summary>
		public LevelComponent()
		{
			Level = new ParameterInteger();
		}

		#endregion

		#region Methods

		/// <summary>
		/// Called once when the component is activated
		/// </summary>
		public override void Activate()
		{
			// With no caster, children get no calls at all, not even deactivation.
			if (ComponentProperties.GetUnit(ComponentUnitType.Caster) == null)
			{
				return;
			}
			// The gate passes when the current level equals Level, or when Level is 0.
			// Example: Level 2 runs only at current level 2, not at 3; Level 0 runs at every level.
			int currentLevel = (int)ComponentProperties.GetValue(ComponentValueType.Level);
			// An unset Level resolves to 0, which passes at every current level.
			int comparisonLevel = ParameterInteger.GetValue(Level, ComponentProperties, 0);
			if (comparisonLevel != currentLevel && comparisonLevel != 0)
			{
				return;
			}
			ActivateComponents(currentComponentList);
		}

		/// <summary>
		/// Called each tick
		/// </summary>
		public override void Tick()
		{
			if (ComponentProperties.GetUnit(ComponentUnitType.Caster) == null)
			{
				return;
			}
			int currentLevel = (int)ComponentProperties.GetValue(ComponentValueType.Level);
			int comparisonLevel = ParameterInteger.GetValue(Level, ComponentProperties, 0);
			if (comparisonLevel != currentLevel && comparisonLevel != 0)
			{
				return;
			}
			TickComponents(currentComponentList);
		}

		/// <summary>
		/// Called each tick when the buff is inactive, i.e. in the time between removing it and destructing it
		/// </summary>
		public override void Deactivate()
		{
			if (ComponentProperties.GetUnit(ComponentUnitType.Caster) == null)
			{
				return;
			}
			int currentLevel = (int)ComponentProperties.GetValue(ComponentValueType.Level);
			int comparisonLevel = ParameterInteger.GetValue(Level, ComponentProperties, 0);
			if (comparisonLevel != currentLevel && comparisonLevel != 0)
			{
				return;
			}
			// Base deactivation runs only when the gate passes, so a level change between Activate
			// and Deactivate leaves the children active.
			base.Deactivate();
			DeactivateComponents(currentComponentList);
		}

        /// <summary>
        /// Called each game tick to render effects
        /// </summary>
        public override void Render()
		{
			if (ComponentProperties.GetUnit(ComponentUnitType.Caster) == null)
			{
				return;
			}
			int currentLevel = (int)ComponentProperties.GetValue(ComponentValueType.Level);
			int comparisonLevel = ParameterInteger.GetValue(Level, ComponentProperties, 0);
			if (comparisonLevel != currentLevel && comparisonLevel != 0)
			{
				return;
			}
			// Rendering follows the same gate, so children are drawn only on matching levels.
			base.Render();
			RenderComponents(currentComponentList);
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
			NumberFormatInfo numberFormat = CultureInfo.InvariantCulture.NumberFormat;
			node.AddAttribute(LevelProperty, Level.ToString());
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
			NumberFormatInfo numberFormat = CultureInfo.InvariantCulture.NumberFormat;
			// Unlike the other attributes here, the two-argument GetAttribute overload is used.
			Level = ParameterInteger.Parse(node.GetAttribute(LevelProperty));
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
				// Level is synced only in Normal mode; the reader must use the same condition.
				Level.WriteToStream(writer, mode);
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
				Level.ReadFromStream(reader, mode);
			}
		}

		/// <summary>
		/// Clone method.
		/// </summary>
		/// <returns>A deep copy of this object</returns>
		public override BaseComponent Clone()
		{
			// The Level parameter is copied so the clone can be changed independently.
			LevelComponent clone = base.Clone() as LevelComponent;
			clone.Level = Level.Clone() as ParameterInteger;
			return clone;
		}

		#endregion
	}
}
