using System;
using System.Globalization;
using System.IO;
using Delta.Utilities.Xml;
using SoulcraftArena.Engine;
using SoulcraftArenaServerDatatypes;
using SoulcraftArenaServerDatatypes.Equipment;

namespace SoulcraftArena.Equipment
{
    /// <summary>
    /// This class holds the info loaded from SkinEquipment.xml
    /// </summary>
    public class SkinData : BaseEquipmentData
    {
        /// <summary>
        /// Attribute names must match SkinEquipment.xml, since LoadFromXml reads them by these
        /// names.
        /// </summary>
        private const string HeroEquipmentIdProperty = "HeroEquipmentId";

        private const string SkinTypeProperty = "SkinType";

        private const string SkinMeshNameProperty = "SkinMeshName";

        private const string TileMaterialNameProperty = "TileMaterialName";

        /// <summary>
        /// Gets or sets the hero equipment id.
        /// </summary>
        public Int32 HeroEquipmentId { get; set; }

        /// <summary>
        /// Gets or sets the type of the skin.
        /// </summary>
        public string SkinType { get; set; }

        /// <summary>
        /// Gets or sets the name of the skin mesh.
        /// </summary>
        public string SkinMeshName { get; set; }

        /// <summary>
        /// Gets or sets the name of the tile material.
        /// </summary>
        public string TileMaterialName { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>
        public SkinData()
        {
            // -1 marks that the skin is not yet tied to any hero.
            HeroEquipmentId = -1;
            SkinType = "";
            SkinMeshName = "";
            TileMaterialName = "";
        }
        #region BaseEquipmentData

        /// <summary>
        /// Creates the preload data for this skin.
        /// </summary>
        /// <param name="data"></param>
        public override void GetPreloadData(LowLevelPreloadData data)
        {
            // Only the tile material is preloaded for a skin; its mesh is not.
            data.AddMaterial(TileMaterialName);
        }

        /// <summary>
        /// Write the equipment data to a memory stream.
        /// </summary>
        /// <param name="writer">Pointer to the memory stream that is being written to</param>
        /// <param name="mode">Read/write mode.</param>
        /// <seealso cref="SoulcraftArena.Equipment.BaseEquipmentData.WriteToStream"/>
        public override void WriteToStream(BinaryWriter writer, ReadWriteMode mode)
        {
            // Skin fields follow the base fields; ReadFromStream must keep the same order.
            base.WriteToStream(writer, mode);
            writer.Write(HeroEquipmentId);
            writer.Write(SkinType);
            writer.Write(SkinMeshName);
            writer.Write(TileMaterialName);
        }

        /// <summary>
        /// Read the equipment data from memory stream
        /// </summary>
        /// <param name="reader">Pointer to the memory stream that is being read from</param>
        /// <param name="mode">Read/write mode.</param>
        /// <seealso cref="SoulcraftArena.Equipment.BaseEquipmentData.ReadFromStream"/>
        public override void ReadFromStream(BinaryReader reader, ReadWriteMode mode)
        {
            base.ReadFromStream(reader, mode);
            HeroEquipmentId = reader.ReadInt32();
            SkinType = reader.ReadString();
            SkinMeshName = reader.ReadString();
            TileMaterialName = reader.ReadString();
        }

        /// <summary>
        /// Loads from xml node
        /// </summary>
        /// <param name="node">The node.</param>
        /// <param name="info">The info.</param>
        public override void LoadFromXml(XmlNode node, XmlInfo info)
        {
            base.LoadFromXml(node, info);
            NumberFormatInfo numFormat = CultureInfo.InvariantCulture.NumberFormat;
            // HeroEquipmentId is required; a missing value makes int.Parse throw.
            HeroEquipmentId = int.Parse(node.GetAttribute(HeroEquipmentIdProperty, false), numFormat);
            SkinType = node.GetAttribute(SkinTypeProperty, false);
            SkinMeshName = node.GetAttribute(SkinMeshNameProperty, false);
            TileMaterialName = node.GetAttribute(TileMaterialNameProperty, false);
        }

        #endregion

        /// <summary>
        /// Gives a string of the skin
        /// </summary>
        public override string ToString()
        {
            return "SkinData: " + Name;
        }
    }
}
