using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Delta.ContentSystem.Xml;
using Delta.Utilities.Xml;
using SoulcraftArena.Engine;
using SoulcraftArenaServerDatatypes.Equipment;
using SoulcraftArena.Helpers;

namespace SoulcraftArena.Equipment
{
    /// <summary>
    /// Manages the equipment.
    /// </summary>
    /// <remarks>
    /// Reads the equimpment data from an Xml and from server response.
    /// </remarks>
    public class EquipmentManager
    {
        /// <summary>
        /// Max equipable items
        /// </summary>
        public static readonly int MaxEquipableItems = 12;

        /// <summary>
        /// Skin slot: not same as the "physical" slot max index
        /// </summary>
        public static readonly int SkinSlot = MaxEquipableItems + 1;

        /// <summary>
        /// default equipment file name
        /// </summary>
        public const string EquipmentManagerFileName = "EquipmentManager";

        #region XmlKeywords

        /// <summary>
        /// Keyword
        /// </summary>
        public const string EquipmentListKeyword = "EquipmentList";

        /// <summary>
        /// Keyword
        /// </summary>
        public const string EquipmentKeyword = "Equipment";

        /// <summary>
        /// Keyword
        /// </summary>
        public const string IdKeyword = "Id";

        /// <summary>
        /// Keyword for name
        /// </summary>
        public const string NameKeyword = "Name";

        /// <summary>
        /// Keyword for gold price
        /// </summary>
        public const string GoldKeyword = "GoldPrice";

        /// <summary>
        /// Keyword for type
        /// </summary>
        public const string TypeKeyworde = "Type";

        /// <summary>
        /// Keyword for xml data
        /// </summary>
        public const string XmlDataKeyword = "XmlData";

        /// <summary>
        /// version keyword
        /// </summary>
        public const string VersionKeyword = "Version"; 
        #endregion

        /// <summary>
        /// Maps equipmentId to actual equipment
        /// </summary>
        public IDictionary<Int32, BaseEquipmentData> EquipmentMap;

        /// <summary>
        /// Fallback titan equipment id
        /// </summary>
        private const int FallbackTitanEquipmentId = 14;

        /// <summary>
        /// Constructor
        /// </summary>
        public EquipmentManager()
        {
            // Starts empty; Load and the ReadAvailableEquipment overloads fill or replace it.
            EquipmentMap = new Dictionary<Int32, BaseEquipmentData>();
        }

        /// <summary>
        /// Gets the equipment with the given id.
        /// </summary>
        /// <returns>The equipment, or null if not found</returns>
        public T Get<T>(int id) where T : BaseEquipmentData
        {
            BaseEquipmentData equipment = null;
            if (!EquipmentMap.TryGetValue(id, out equipment))
            {
                // Only titan lookups fall back to equipment 14 when the id is unknown; other types
                // return null.
                if (typeof(T) != typeof(TitanData) || !EquipmentMap.TryGetValue(FallbackTitanEquipmentId, out equipment))
                {
                    return null;
                }
            }
            // An id stored under a different type also returns null, because the cast to T fails.
            return equipment as T;
        }

        /// <summary>
        /// Gets all equipment of the given type.
        /// </summary>
        /// <returns>A list of the equipment</returns>
        public IList<T> GetAll<T>() where T : BaseEquipmentData
        {
            IList<T> datas = new List<T>();
            foreach (BaseEquipmentData data in EquipmentMap.Values)
            {
                T hero = data as T;
                if (hero != null)
                {
                    datas.Add(hero);
                }
            }

            return datas;
        }

        /// <summary>
        /// Returns an equipment map
        /// </summary>
        /// <returns></returns>
        public Dictionary<int, T> GetAllMap<T>() where T : BaseEquipmentData
        {
            Dictionary<int, T> returnList = new Dictionary<int, T>();
            foreach (BaseEquipmentData data in EquipmentMap.Values)
            {
                T hero = data as T;
                if (hero != null)
                {
                    // Ids are unique keys in EquipmentMap, so adding them here cannot clash.
                    returnList.Add(hero.Id, hero);
                }
            }

            return returnList;
        }
      
        /// <summary>
        /// Reads all available equipment from a list of data
        /// </summary>
        /// <param name="equipmentList"></param>
        public void ReadAvailableEquipment(IList<EquipmentData> equipmentList)
        {
            // A new map is built and swapped in at the end, so a load that throws part way leaves
            // the old map in place.
            Dictionary<int, BaseEquipmentData> equipmentMap = new Dictionary<int, BaseEquipmentData>();
            foreach (EquipmentData data in equipmentList)
            {
                // Each entry carries its equipment as an XML snippet, and the server's Id and gold
                // price override whatever the snippet holds.
                XmlNode node = XmlNode.LoadSnippet(data.XmlData);
                XmlInfo xmlInfo = new XmlInfo(node) { Mode = LoadSaveMode.Write };
                BaseEquipmentData equipmentData = xmlInfo.LoadFromXml<BaseEquipmentData>(node);
                equipmentData.Id = data.Id;
                equipmentData.SellGoldPrice = data.SellGoldPrice;
                // A duplicate Id in the list makes Dictionary.Add throw and abandons the whole
                // load.
                equipmentMap.Add(data.Id, equipmentData); 
            }
            EquipmentMap = equipmentMap;
        }

        /// <summary>
        /// Reads all available equipment from a stream
        /// </summary>
        /// <param name="reader"></param>
        public void ReadAvailableEquipment(BinaryReader reader)
        {
            Dictionary<int, BaseEquipmentData> equipmentMap = new Dictionary<int, BaseEquipmentData>();
            List<EquipmentData> equipmentList = new List<EquipmentData>();
            // Same as the list overload, but the entries are read from the stream first; a
            // duplicate Id also throws here.
            foreach (EquipmentData data in ObjectHelper.ListFromStream<EquipmentData>(reader, SoulcraftArenaServerDatatypes.ReadWriteMode.Full))
            {
                XmlNode node = XmlNode.LoadSnippet(data.XmlData);
                XmlInfo xmlInfo = new XmlInfo(node) { Mode = LoadSaveMode.Write };
                BaseEquipmentData equipmentData = xmlInfo.LoadFromXml<BaseEquipmentData>(node);
                equipmentData.Id = data.Id;
                equipmentData.SellGoldPrice = data.SellGoldPrice;
                equipmentMap.Add(data.Id, equipmentData);
            }

            EquipmentMap = equipmentMap;
        }

        /// <summary>
        /// Retrieves the preload data for all equipment
        /// </summary>
        /// <param name="data"></param>
        public void GetPreloadData(LowLevelPreloadData data)
        {
            // Each equipment adds its own materials and sounds to the shared preload data.
            foreach (BaseEquipmentData equipment in EquipmentMap.Values)
            {
                equipment.GetPreloadData(data);
            }
        }

        /// <summary>
        /// Loads the equipment.
        /// </summary>
        public void Load()
        {
            XmlContent content = new XmlContent(EquipmentManagerFileName);
            XmlNode node = content.XmlData;
            // The info is created without setting Mode, so LoadFromXml only reads anything if
            // Write is the default.
            LoadFromXml(node, new XmlInfo(node));
        }

        /// <summary>
        /// Saves to XML.
        /// </summary>
        /// <param name="parentNode">The parent node.</param>
        /// <param name="info">The info.</param>
        /// <returns>
        /// The XmlNode to which the object has been saved.
        /// </returns>
        public XmlNode SaveToXml(XmlNode parentNode, XmlInfo info)
        {
            return parentNode;
        }

        /// <summary>
        /// Loads from XML.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <param name="info">The info.</param>
        public void LoadFromXml(XmlNode node, XmlInfo info)
        {
            // Entries are only read in Write mode; in any other mode nothing loads.
            if (info.Mode == LoadSaveMode.Write)
            {
                XmlNode listNode = node.GetChild(EquipmentListKeyword);
                foreach (XmlNode eNode in listNode.Children)
                {
                    // GoldPrice, Id, Type and Version are required attributes; a missing or
                    // invalid one throws and stops the load.
                    EquipmentData data = new EquipmentData
                    {
                        SellGoldPrice = Int32.Parse(eNode.GetAttribute(GoldKeyword, false)),
                        Id = Int32.Parse(eNode.GetAttribute(IdKeyword, false)),
                        Type = (EquipmentType)(Enum.Parse(typeof(EquipmentType), eNode.GetAttribute(TypeKeyworde, false))),
                        Version = Int32.Parse(eNode.GetAttribute(VersionKeyword)),
                        XmlData = ""
                    };
                    // The equipment is read from the first child of the XmlData node, and the
                    // attributes of the list entry override its own values.
                    BaseEquipmentData equipment = info.LoadFromXml<BaseEquipmentData>(eNode.GetChild(XmlDataKeyword).Children[0]);
                    if (equipment != null)
                    {
                        equipment.Id = data.Id;
                        equipment.SellGoldPrice = data.SellGoldPrice;
                        equipment.Type = data.Type;
                        equipment.Version = data.Version;
                        // Entries are added to the existing map rather than a new one, so loading
                        // twice or a repeated Id throws.
                        EquipmentMap.Add(equipment.Id, equipment);
                    }
                }
            }
        }
    }
}
