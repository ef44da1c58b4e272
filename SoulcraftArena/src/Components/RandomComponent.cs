using System;
using System.Globalization;
using System.IO;
using Delta;
using Delta.Utilities.Xml;
using SoulcraftArenaServerDatatypes;

namespace SoulcraftArena.Components
{
	/// <summary>
	/// Randomly activates only one child and ignores the rest
	/// </summary>
	public class RandomComponent : BaseListStructureComponent
	{
		#region Constructor

		/// <summary>
		/// Default constructor
		/// </summary>
		public RandomComponent()
		{
		}

		#endregion

		#region Methods

		/// <summary>
		/// Called once when the component is activated
		/// </summary>
		public override void Activate()
		{
			// A new Random is created on every activation, and each peer makes its own pick, so
			// the chosen child is not shared between machines.
			Random random = new Random();
			if (currentComponentList.Count > 0)
			{
				// The upper bound is exclusive, so every child index can be chosen with equal
				// chance.
				int index = random.Next(0, currentComponentList.Count);
				// Only the chosen child is activated; the others stay untouched for this
				// activation.
				ActivateComponent(currentComponentList[index]);
			}
		}

		/// <summary>
		/// Called each tick
		/// </summary>
		public override void Tick()
		{

		}

		/// <summary>
		/// Activates a sub component, sets the component properties, and forces handling of child component
		/// </summary>
		/// <param name="component">The component to activate</param>
		protected void ActivateComponent(BaseComponent component)
		{
			// The force flag is passed down before the consideration check, so a skipped child
			// keeps it.
			if (ForceHandleChildComponents && component is BaseStructureComponent)
			{
				(component as BaseStructureComponent).ForceHandleChildComponents = true;
			}
			if (!IsComponentConsidered(component))
			{
				return;
			}
			// The child shares this component's properties object rather than a copy, so the
			// caster and values are the same.
			component.ComponentProperties = ComponentProperties;
			component.Activate();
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
		}

		/// <summary>
		/// Writes properties to the given stream
		/// </summary>
		/// <param name="writer">The stream to write to</param>
		/// <param name="mode">The operation the client is performing (Normal, OnJoin, ...)</param>
		public override void WriteToStream(BinaryWriter writer, ReadWriteMode mode)
		{
			base.WriteToStream(writer, mode);
		}

		/// <summary>
		/// Reads properties from the given stream
		/// </summary>
		/// <param name="reader">The stream to read from</param>
		/// <param name="mode">The operation the client is performing (Normal, OnJoin, ...)</param>
		public override void ReadFromStream(BinaryReader reader, ReadWriteMode mode)
		{
			base.ReadFromStream(reader, mode);
		}

		/// <summary>
		/// Clone method.
		/// </summary>
		/// <returns>A deep copy of this object</returns>
		public override BaseComponent Clone()
		{
			RandomComponent clone = base.Clone() as RandomComponent;
			return clone;
		}

		#endregion
	}
}
