/*
 * Pairs one projectile value type with its parameter value so the pair can be stored in level XML,
 * copied and sent over the network. Attributes are written and read only when the XmlInfo is in
 * Load mode. Stream data is written and read only for complete updates. The type is stored as its
 * enum name in XML and as an int in the stream.
 */
using System;
using System.Globalization;
using System.IO;
using Android.Runtime;
using Delta.Utilities.Xml;
using SoulcraftArena.Components;

namespace SoulcraftArena.Entities.Projectiles
{
	[Preserve(AllMembers = true)]
	public class ProjectileValue : IXmlSavable, ICloneable<ProjectileValue>, SoulcraftArenaServerDatatypes.INetworkData
	{
		public const string ProjectileValueKeyword = "ProjectileValue";

		private const string TypeProperty = "Type";
		private const string ValueProperty = "Value";

		public ProjectileValueType Type { get; set; }

		public ParameterValue Value { get; set; }

		/// <summary>
		/// Value starts as a fresh object so that ReadFromStream can fill it in place.
		/// </summary>
		public ProjectileValue()
		{
			Value = new ParameterValue();
		}

		#region Implementation of IXmlSavable

		public void SetIdentifier(int identifier)
		{
			
		}

		public int GetIdentifier(bool tellIfIdentifierNeeded)
		{
			return -1;
		}

		/// <summary>
		/// Save the data to XML.
		/// </summary>
		/// <param name="parentNode">The parent node to save to.</param>
		/// <returns>The node, this object was saved to.</returns>
		public XmlNode SaveToXml(XmlNode parentNode, XmlInfo info)
		{
			XmlNode node = info.SaveToXml<ProjectileValue>(parentNode, ProjectileValueKeyword, this);
			if (info.Mode == LoadSaveMode.Load)
			{
				NumberFormatInfo nfi = CultureInfo.InvariantCulture.NumberFormat;
				node.AddAttribute(TypeProperty, Type.ToString());
				node.AddAttribute(ValueProperty, Value.ToString());
			}

			return node;
		}

		/// <summary>
		/// Load the data from XML.
		/// </summary>
		/// <param name="node">The node for this object.</param>
		public void LoadFromXml(XmlNode node, XmlInfo info)
		{
			if (info.Mode == LoadSaveMode.Load)
			{
				NumberFormatInfo nfi = CultureInfo.InvariantCulture.NumberFormat;

				// Enum.Parse throws if the attribute text is not a ProjectileValueType name.
				Type = (ProjectileValueType)Enum.Parse(typeof(ProjectileValueType), node.GetAttribute(TypeProperty, false));
				Value = ParameterValue.Parse(node.GetAttribute(ValueProperty, false));
			}
		}

		#endregion

		#region Implementation of ICloneable<ProjectileValue>

		public ProjectileValue Clone()
		{
			// The parameter is cloned rather than shared, so changing the copy leaves this
			// instance untouched.
			return new ProjectileValue
				   {
					   Type = Type,
					   Value = Value.Clone() as ParameterValue,
				   };
		}

		#endregion

		#region Implementation of INetworkData

		public void WriteToStream(BinaryWriter writer, SoulcraftArenaServerDatatypes.ReadWriteMode mode)
		{
			if (mode == SoulcraftArenaServerDatatypes.ReadWriteMode.CompleteUpdate)
			{
				// The order (int type, then value) must match ReadFromStream. Other modes write
				// nothing, so the reader must use the same mode.
				writer.Write((int)Type);
				Value.WriteToStream(writer, mode);
			}
		}

		public void ReadFromStream(BinaryReader reader, SoulcraftArenaServerDatatypes.ReadWriteMode mode)
		{
			if (mode == SoulcraftArenaServerDatatypes.ReadWriteMode.CompleteUpdate)
			{
				// This reads into the existing Value object instead of replacing it.
				Type = (ProjectileValueType)reader.ReadInt32();
				Value.ReadFromStream(reader, mode);
			}
		}

		#endregion
	}
}
