using System;
using System.Globalization;
using System.IO;
using Delta.Utilities.Xml;
using SoulcraftArena.Engine;
using SoulcraftArena.Entities.Units;
using SoulcraftArenaServerDatatypes;

namespace SoulcraftArena.Components
{
	/// <summary>
	/// What a target component does to each unit it hits. Level 0 applies at every skill level,
	/// otherwise only at that (one-based) level. Stored in XML and streams like the filters.
	/// </summary>
	public abstract class BaseTargetApply : IXmlSavable, ICloneable<BaseTargetApply>, INetworkData
	{
		public const string TargetApplyKeyword = "TargetApply";
		private const string LevelProperty = "Level";

		/// <summary>The component that applies this (set before every Apply).</summary>
		public BaseTargetComponent Component { get; set; }

		public int Level { get; set; }

		/// <summary>
		/// A parameterless constructor is required because Clone and loading use Activator.CreateInstance.
		/// </summary>
		protected BaseTargetApply()
		{
		}

		public abstract void Apply(BaseUnit unit);

		public virtual void GetPreloadData(LowLevelPreloadData data)
		{
		}

		public void SetIdentifier(int identifier)
		{
		}

		public int GetIdentifier(bool tellIfIdentifierNeeded)
		{
			return -1;
		}

		public virtual XmlNode SaveToXml(XmlNode parentNode, XmlInfo info)
		{
			XmlNode node = info.SaveToXml(parentNode, TargetApplyKeyword, this);
			if (Level != 0)
			{
				node.AddAttribute(LevelProperty, Level.ToString(CultureInfo.InvariantCulture));
			}
			return node;
		}

		public virtual void LoadFromXml(XmlNode node, XmlInfo info)
		{
			string level = node.GetAttribute(LevelProperty, false);
			Level = level.Length > 0 ? int.Parse(level, CultureInfo.InvariantCulture) : 0;
		}

		/// <summary>Copies type and Level; a subclass with fields copies them in its override.</summary>
		public virtual BaseTargetApply Clone()
		{
			BaseTargetApply clone = (BaseTargetApply)Activator.CreateInstance(GetType());
			clone.Level = Level;
			return clone;
		}

		public virtual void WriteToStream(BinaryWriter writer, ReadWriteMode mode)
		{
			if (mode == ReadWriteMode.Full)
			{
				writer.Write(Level);
			}
		}

		public virtual void ReadFromStream(BinaryReader reader, ReadWriteMode mode)
		{
			if (mode == ReadWriteMode.Full)
			{
				Level = reader.ReadInt32();
			}
		}
	}
}
