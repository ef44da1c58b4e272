using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Delta.Utilities.Xml;
using SoulcraftArena.Engine;
using SoulcraftArenaServerDatatypes;
using SoulcraftArena.Entities.Units;
using SoulcraftArenaServerDatatypes.Equipment;
using Delta.UserInterface.I18n;
using SoulcraftArena.Helpers;
using Delta.Utilities.Helpers;
using System.Collections;
using System.Linq;
using SoulcraftArena.UI.Filters.Types;

namespace SoulcraftArena.Equipment
{
    /// <summary>
    /// This class holds the info loaded from HeroEquipment.xml
    /// </summary>
    public class HeroData : BaseEquipmentData
    {
        /// <ordinal>0</ordinal>
        private const string HeroTypeProperty = "HeroType";

        /// <ordinal>0</ordinal>
        private const string HeroMeshNameProperty = "HeroMeshName";

        /// <ordinal>0</ordinal>
        private const string HeroAnimationNamesProperty = "HeroAnimations";

        /// <ordinal>0</ordinal>
        private const string HeroTileMaterialNameProperty = "TileMaterialName";
        /// <ordinal>0</ordinal>
        private const string HeroWideTileMaterialNameProperty = "WideTileMaterialName";

        /// <ordinal>0</ordinal>
        private const string SkillListProperty = "SkillList";
        /// <ordinal>1</ordinal>
        private const string SkillTypeNameProperty = "Type";
        /// <ordinal>0</ordinal>
        private const string HeroClassTypesProperty = "HeroClassTypes";
        /// <ordinal>0</ordinal>
        private const string HeroFunctionalNameProperty = "HeroFunctionalName";
        /// <ordinal>0</ordinal>
        private const string HeroDescriptionProperty = "Description";
        /// <ordinal>0</ordinal>
        private const string HeroWebUrlProperty = "HeroWebUrl";
        /// <ordinal>0</ordinal>
        private const string SoundListProperty = "SoundList";
        
        /// <ordinal>0</ordinal>
        private const string HeroMiniMaterialNameProperty = "HeroMiniMaterial";

        /// <ordinal>0</ordinal>
        private const string DefaultTitanIdProperty = "DefaultTitanId";

        /// <ordinal>0</ordinal>
        private const string OrderIdProperty = "OrderId";

        /// <summary>
        /// Gets or sets the type of the hero xml name.
        /// </summary>
        /// <value>The type of the hero xml name.</value>
        public string HeroType { get; set; }

        /// <summary>
        /// Gets or sets the hero mesh name.
        /// </summary>
        public string HeroMeshName { get; set; }

        /// <summary>
        /// Gets or sets the name of the hero animation.
        /// </summary>
        public string[] HeroAnimationNames { get; set; }
        /// <summary>
        /// Material name used as tile image in titan pics, in equipment screen.
        /// </summary>
        public string TileMaterialName { get; set; }
        /// <summary>
        /// Material name used as wide tile image in titan pics, in equipment screen.
        /// </summary>
        public string WideTileMaterialName { get; set; }
        /// <summary>
        /// A list of all skill names for extern data load.
        /// </summary>
        public List<string> SkillList { get; set; }
        /// <summary>
        /// List of all sounds in this equipment.
        /// </summary>
        public IList<UnitSound> SoundList { get; set; }

        /// <summary>
        /// Gets or sets a list of all classes of this hero.
        /// </summary>
        public List<HeroTypes> HeroClassTypes { get; set; }
        /// <summary>
        /// Gets or sets the string of the functional name (like Ogre, Troll...).
        /// </summary>
        public string HeroFunctionalName { get; set; }
        /// <summary>
        /// Gets or sets the description of the hero. it will be displayed on hero selection screen
        /// </summary>
        public string HeroDescription { get; set; }

        /// <summary>
        /// Gets or sets the web url of the hero.
        /// </summary>
        public string HeroWebUrl { get; set; }

        /// <summary>
        /// Gets or sets the material name for small image of hero pictures.
        /// </summary>
        /// <value>The material name.</value>
        public string HeroMiniMaterial { get; set; }
        
        /// <summary>
        /// Id of the default titan for this hero (for hero select scene).
        /// </summary>
        public int DefaultTitanId { get; set; }

        /// <summary>
        /// Gets or sets the stats info for this hero.
        /// </summary>
        public HeroStatsInfo StatsInfo { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>
        public HeroData()
        {
            // Defaults let a hero that is never loaded be used without null checks, except
            // HeroAnimationNames, which stays null until loaded.
            HeroType = "";
            HeroMeshName = "";
            HeroAnimationNames = null;
            TileMaterialName = "";
            WideTileMaterialName = "";
            HeroFunctionalName = "";
            HeroDescription = "";
            HeroWebUrl = "";
            HeroMiniMaterial = "";
            // -1 marks that no default titan is set.
            DefaultTitanId = -1;
            SkillList = new List<string>();
            SoundList = new List<UnitSound>();
            HeroClassTypes = new List<HeroTypes>();
        }

        /// <summary>
        /// Plays all hero sounds of the given type
        /// </summary>
        public void PlaySound(UnitSoundType soundType)
        {
            // SoundList can be replaced by the XML or stream loaders, so it is checked before use.
            if (SoundList == null)
            {
                return;
            }
            // Every sound of the matching type is played, so several entries of one type all sound
            // together.
            foreach (UnitSound heroSound in SoundList)
            {
                if (soundType == heroSound.SoundType)
                {
                    Sound.Play(heroSound.Name);
                }
            }
        }

        /// <summary>
        /// Gets the preload info from these data
        /// </summary>
        /// <param name="data"></param>
        public override void GetPreloadData(LowLevelPreloadData data)
        {
            data.AddMaterial(TileMaterialName);
            data.AddMaterial(WideTileMaterialName);
            // Unlike PlaySound, this does not check SoundList for null.
            foreach (UnitSound sound in SoundList)
            {
                data.AddSound(sound.Name);
            }
        }

        /// <summary>
        /// Write the equipment data to a memory stream.
        /// </summary>
        /// <param name="writer">Pointer to the memory stream that is being written to</param>
        /// <param name="mode">Read/write mode.</param>
        /// <seealso cref="SoulcraftArena.Equipment.BaseEquipmentData.WriteToStream"/>
        public override void WriteToStream(BinaryWriter writer, ReadWriteMode mode)
        {
            // The field order here is the wire format; ReadFromStream must read the same fields in
            // the same order, and both sides must agree.
            base.WriteToStream(writer, mode);
            writer.Write(HeroType);
            writer.Write(HeroMeshName);
            // Name lists go over the wire as one combined string and are split again on reading.
            writer.Write(StringHelper.CombineStringListToString(HeroAnimationNames));
            writer.Write(TileMaterialName);
            writer.Write(WideTileMaterialName);
            writer.Write(HeroMiniMaterial);
            writer.Write(StringHelper.CombineStringListToString(SkillList));
            // Class types are written as a count followed by one byte each, so HeroTypes values
            // must fit in a byte.
            writer.Write(HeroClassTypes.Count);
            foreach (HeroTypes heroType in HeroClassTypes)
            {
                writer.Write((byte) heroType);
            }
            writer.Write(HeroFunctionalName);
            writer.Write(HeroDescription);
            writer.Write(HeroWebUrl);
            ObjectHelper.ListToStream(writer, mode, SoundList);
            writer.Write(DefaultTitanId);
            writer.Write(OrderId);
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
            
            // Each read must match the write order in WriteToStream, or every later field is
            // misread.
            HeroType = reader.ReadString();
            HeroMeshName = reader.ReadString();
            HeroAnimationNames = StringHelper.SplitStringToStringList(reader.ReadString());
            TileMaterialName = reader.ReadString();
            WideTileMaterialName = reader.ReadString();
            HeroMiniMaterial = reader.ReadString();
            SkillList = new List<string>();
            SkillList.AddRange(StringHelper.SplitStringToStringList(reader.ReadString()));
            int count = reader.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                // Class types are appended to the existing list, so reading into an instance that
                // already holds types adds to them.
                HeroClassTypes.Add((HeroTypes)reader.ReadByte());
            }
            HeroFunctionalName = reader.ReadString();
            HeroDescription = reader.ReadString();
            HeroWebUrl = reader.ReadString();
            SoundList = ObjectHelper.ListFromStream<UnitSound>(reader, mode);
            DefaultTitanId = reader.ReadInt32();
            OrderId = reader.ReadInt32();
        }

        /// <summary>
        /// Loads from xml.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <param name="info">The info.</param>
        public override void LoadFromXml(XmlNode node, XmlInfo info)
        {
            // Base fields (name, availability) are loaded first; the hero attributes follow.
            base.LoadFromXml(node, info);
            
            NumberFormatInfo numberFormat = CultureInfo.InvariantCulture.NumberFormat;
            HeroType = node.GetAttribute(HeroTypeProperty, false);
            
            HeroMeshName = node.GetAttribute(HeroMeshNameProperty, false);
            TileMaterialName = node.GetAttribute(HeroTileMaterialNameProperty, false);
            WideTileMaterialName = node.GetAttribute(HeroWideTileMaterialNameProperty, false);
            HeroMiniMaterial = node.GetAttribute(HeroMiniMaterialNameProperty, false);
            HeroFunctionalName = node.GetAttribute(HeroFunctionalNameProperty, false);
            HeroDescription = node.GetAttribute(HeroDescriptionProperty, false);
            HeroWebUrl = node.GetAttribute(HeroWebUrlProperty, false);
            

            string animationName = node.GetAttribute(HeroAnimationNamesProperty, false);
            // Animation names are stored as one comma-separated attribute, for example "Idle,Run"
            // becomes two entries.
            HeroAnimationNames = StringHelper.Split(animationName, ",");

            foreach (string classStr in StringHelper.Split(node.GetAttribute(HeroClassTypesProperty, false), ","))
            {
                // Every class name must match a HeroTypes member exactly, or Enum.Parse throws and
                // loading stops.
                HeroClassTypes.Add((HeroTypes) Enum.Parse(typeof (HeroTypes), classStr));
            }

            XmlNode skillListNode = node.GetChild(SkillListProperty);
            // Each Skill child adds its Type attribute, so the hero XML must contain a SkillList
            // node.
            foreach (XmlNode skill in skillListNode.GetAllChildren("Skill"))
            {
                string s = skill.GetAttribute(SkillTypeNameProperty);
                SkillList.Add(s);
            }
            
            SoundList = info.ListFromXml<UnitSound>(node, SoundListProperty);

            // DefaultTitanId is required and parsed with the invariant culture.
            DefaultTitanId = int.Parse(node.GetAttribute(DefaultTitanIdProperty), numberFormat);

            string oderIdStr = node.GetAttribute(OrderIdProperty);
            // OrderId is optional; when it is missing or empty the previous value (0 from the base
            // constructor) is kept.
            if (!string.IsNullOrEmpty(oderIdStr))
            {
                OrderId = int.Parse(oderIdStr, numberFormat);
            }

            XmlNode statsNode = node.GetChild(HeroStatsInfo.HeroStatsInfoKeyword);
            // Stats are optional; without a stats node StatsInfo stays null, so callers must check
            // it.
            if (statsNode != null)
            {
                StatsInfo = info.LoadFromXml<HeroStatsInfo>(statsNode);
            }
        }

        /// <summary>
        /// Returns a string that represents the hero
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return "HeroData: " + Name;
        }
    }
}
