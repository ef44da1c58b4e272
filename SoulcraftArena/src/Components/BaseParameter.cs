/*
 * Holds a named, levelled parameter that can be written to and read from XML and a binary stream,
 * and copied. Subclasses override ValueString and GetShownValue; the base returns an empty string
 * and "-".
 */
using Delta.Utilities.Xml;
using SoulcraftArenaServerDatatypes;
using System;
using System.Globalization;
using System.IO;

namespace SoulcraftArena.Components
{
	public class BaseParameter : IXmlSavable, INetworkData, ICloneable<BaseParameter>
	{
		public const string ParameterKeyword = "Parameter";
		private const string LevelProperty = "Level";
		private const string NameProperty = "Name";

		public string Name { get; set; }

		public int Level { get; set; }

		public virtual string ValueString
		{
			get
			{
				return "";
			}
		}

		public BaseParameter()
		{
			Name = "";
		}

		public virtual string GetShownValue(int skillLevel, int playerLevel)
		{
			return "-";
		}

		public void SetIdentifier(int identifier)
		{
		}

		/// <summary>
		/// No identifier is stored: SetIdentifier discards its argument and this method always
		/// returns -1.
		/// </summary>
		public int GetIdentifier(bool tellIfIdentifierNeeded)
		{
			return -1;
		}

		public virtual XmlNode SaveToXml(XmlNode parentNode, XmlInfo info)
		{
			XmlNode node = info.SaveToXml(parentNode, ParameterKeyword, this);
			if (info.Mode == LoadSaveMode.Save)
			{
				var numberFormat = CultureInfo.InvariantCulture.NumberFormat;
				node.AddAttribute(NameProperty, this.Name);
				// Level is written with the invariant number format, and LoadFromXml parses it
				// with the same format, so the text reads back the same whatever the machine's
				// culture.
				node.AddAttribute(LevelProperty, this.Level.ToString(numberFormat));
			}
			return node;
		}

		public virtual void LoadFromXml(XmlNode node, XmlInfo info)
		{
			if (info.Mode == LoadSaveMode.Save)
			{
				var numberFormat = CultureInfo.InvariantCulture.NumberFormat;
				this.Name = node.GetAttribute(NameProperty, false);
				this.Level = int.Parse(node.GetAttribute(LevelProperty, false), numberFormat);
			}
		}

		public virtual void WriteToStream(BinaryWriter writer, ReadWriteMode mode)
		{
			if (mode == ReadWriteMode.Normal)
			{
				// Name is written before Level, which is the order ReadFromStream reads them in.
				// Any mode other than Normal writes nothing.
				writer.Write(Name);
				writer.Write(this.Level);
			}
		}

		public virtual void ReadFromStream(BinaryReader reader, ReadWriteMode mode)
		{
			if (mode == ReadWriteMode.Normal)
			{
				Name = reader.ReadString();
				this.Level = reader.ReadInt32();
			}
		}

		public virtual BaseParameter Clone()
		{
			// Creates the runtime subclass through its public parameterless constructor, then
			// copies only Name and Level. Subclass fields are not copied unless the subclass
			// overrides Clone.
			var newInstance = (BaseParameter)Activator.CreateInstance(this.GetType());
			newInstance.Name = this.Name;
			newInstance.Level = this.Level;
			return newInstance;
		}
	}
}
