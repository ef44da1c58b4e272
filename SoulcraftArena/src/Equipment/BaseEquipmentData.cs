using System;
using System.Globalization;
using System.IO;
using Delta.UserInterface.I18n;
using Delta.Utilities.Xml;
using SoulcraftArena.Engine;
using SoulcraftArenaServerDatatypes;
using SoulcraftArenaServerDatatypes.Equipment;
using System.Runtime.Serialization;

namespace SoulcraftArena.Equipment
{
    /// <summary>
    /// The base class of all equipment.
    /// Contains the data which are shared by all equipment like price or name.
    /// </summary>
    public abstract class BaseEquipmentData : IXmlSavable, INetworkData
    {
        /// <summary>
        /// Keyword
        /// </summary>
        private const string EquipmentKeyword = "BaseEquipment";
        /// <summary>
        /// Keyword
        /// </summary>
        private const string EquipmentNameProperty = "Name";
        /// <summary>
        /// Keyword
        /// </summary>
        public const string EquipmentAvailableProperty = "IsAvailable";

        /// <summary>
        /// Gets or sets the id of this equipment.
        /// </summary>
        [DataMember]
        public int Id { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is available.
        /// </summary>
        [DataMember]
        public bool IsAvailable { get; set; }

        /// <summary>
        /// Gets the name of the localized string.
        /// </summary>
        [DataMember]
        public string NameLocaIdentifier { get; set; }

        /// <summary>
        /// Name
        /// </summary>
        public string Name
        {
            // The display name is looked up on every access from the current localization, so it
            // follows language changes.
            get { return Localization.Get(NameLocaIdentifier); }
        }

        /// <summary>
        /// Current version of the data
        /// </summary>
        [DataMember]
        public int Version { get; set; }

        /// <summary>
        /// Type of this equipment
        /// </summary>
        [DataMember]
        public EquipmentType Type { get; set; }

        /// <summary>
        /// Gold price for buying an equipment.
        /// </summary>
        [DataMember]
        public int SellGoldPrice { get; set; }
        
        /// <summary>
        /// Price id from the platform (if any).
        /// </summary>
        [DataMember]
        public int NativePriceId { get; set; }

        /// <summary>
        /// Id for sort order
        /// </summary>
        public int OrderId { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>
        protected BaseEquipmentData()
        {
            // Equipment without an OrderId sorts as 0.
            OrderId = 0;
        }

        /// <summary>
        /// Write the equipment data to a memory stream.
        /// </summary>
        /// <param name="writer">Pointer to the memory stream that is being written to</param>
        /// <param name="mode">Read/write mode.</param>
        /// <seealso cref="SoulcraftArena.Equipment.BaseEquipmentData.WriteToStream"/>
        public virtual void WriteToStream(BinaryWriter writer, ReadWriteMode mode)
        {
            // Base fields lead every equipment stream; subclasses append theirs after this call,
            // in an order their reader must mirror.
            writer.Write(Id);
            writer.Write(IsAvailable);
            writer.Write(NameLocaIdentifier);
            writer.Write(SellGoldPrice);
            writer.Write(NativePriceId);
            writer.Write(Version);
            // Type is sent as one byte, so EquipmentType values must fit in a byte.
            writer.Write((byte)Type);
        }

        /// <summary>
        /// Read the equipment data from memory stream
        /// </summary>
        /// <param name="reader">Pointer to the memory stream that is being read from</param>
        /// <param name="mode">Read/write mode.</param>
        /// <seealso cref="SoulcraftArena.Equipment.BaseEquipmentData.ReadFromStream"/>
        public virtual void ReadFromStream(BinaryReader reader, ReadWriteMode mode)
        {
            // Reads must match WriteToStream exactly, field for field, because the stream carries
            // no field names.
            Id = reader.ReadInt32();
            IsAvailable = reader.ReadBoolean();
            NameLocaIdentifier = reader.ReadString();
            SellGoldPrice = reader.ReadInt32();
            NativePriceId = reader.ReadInt32();
            Version = reader.ReadInt32();
            Type = (EquipmentType)reader.ReadByte();
        }

        /// <summary>
        /// Gets the identifier.
        /// </summary>
        /// <param name="tellIfIdentifierNeeded">If set to <c>true</c> [tell if identifier needed].</param>
        /// <returns>The id of the silo. Or <c>-1</c></returns>
        public int GetIdentifier(bool tellIfIdentifierNeeded)
        {
            return -1;
        }

        /// <summary>
        /// Sets the identifier.
        /// </summary>
        /// <param name="identifier">The identifier.</param>
        public void SetIdentifier(int identifier)
        {}

        /// <summary>
        /// Saves to a xml node
        /// </summary>
        /// <param name="parentNode">The parent node.</param>
        /// <param name="info">The info.</param>
        /// <returns>
        /// The XmlNode to which the object has been saved.
        /// </returns>
        public virtual XmlNode SaveToXml(XmlNode parentNode, XmlInfo info)
        {
            XmlNode node = info.SaveToXml(parentNode, EquipmentKeyword, this);
            // The name attribute is only added when the info is in Write mode.
            if (info.Mode == LoadSaveMode.Write)
            {
                NumberFormatInfo numFormat = CultureInfo.InvariantCulture.NumberFormat;
                node.AddAttribute(EquipmentNameProperty, NameLocaIdentifier);
            }
            return node;
        }

        /// <summary>
        /// Loads from xml node
        /// </summary>
        /// <param name="node">The node.</param>
        /// <param name="info">The info.</param>
        public virtual void LoadFromXml(XmlNode node, XmlInfo info)
        {
            NumberFormatInfo numFormat = CultureInfo.InvariantCulture.NumberFormat;
            NameLocaIdentifier = node.GetAttribute(EquipmentNameProperty, false);
            // IsAvailable is required; a missing or non-boolean value makes bool.Parse throw.
            IsAvailable = bool.Parse(node.GetAttribute(EquipmentAvailableProperty, false));
        }

        /// <summary>
        /// Returns the preload structure for texture and sound resources of this equipment
        /// </summary>
        /// <param name="data"></param>
        public abstract void GetPreloadData(LowLevelPreloadData data);
    }
}
