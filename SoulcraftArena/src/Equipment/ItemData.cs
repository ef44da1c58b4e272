/*
 * Describes an equipment item with a material, a description, a soul price, level progress counted
 * in stacks, and two lists of scaling stats. Level progress is derived, not stored: each level
 * from 2 up to CurrentLevel uses up level*3/2 stacks out of TotalStacks, and the next level needs
 * (CurrentLevel+1)*3/2. The item round-trips through a binary stream, where price, level and total
 * stacks are packed into one int, and through XML, where level and stacks are not kept. Two items
 * are equal when their Id matches.
 */
using Delta.UserInterface.Materials;
using Delta.Utilities.Xml;
using SoulcraftArena.Entities.Units;
using SoulcraftArena.Helpers;
using SoulcraftArenaServerDatatypes;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace SoulcraftArena.Equipment
{
    public class ItemData : BaseEquipmentData
    {
        #region Properties

        public Material Material { get; set; }

        private string materialName;
        /// <summary>
        /// The setter rebuilds Material only when the name actually changes. The constructor sets
        /// the field directly, so Material stays null until a different name is assigned.
        /// </summary>
        public string MaterialName
        {
            get { return materialName; }
            set
            {
                if (materialName != value)
                {
                    materialName = value;
                    Material = new Material(materialName);
                }
            }
        }
        public string Description { get; set; }

        public int InGameSoulPrice { get; set; }

        public int CurrentLevel { get; set; }

        public int TotalStacks { get; set; }

        /// <summary>
        /// Subtracts the cost of every level already reached from TotalStacks, using integer
        /// division. Example: level 3 with 10 stacks gives 10 - 2*3/2 (3) - 3*3/2 (4) = 3. The
        /// result goes negative if TotalStacks is below the stacks already spent.
        /// </summary>
        public int CurrentStacksTillNextNexel
        {
            get
            {
                int remainingStacks = TotalStacks;
                for (int i = 2; i <= CurrentLevel; i++)
                {
                    remainingStacks -= i * 3 / 2;
                }
                return remainingStacks;
            }
        }

        /// <summary>
        /// Uses the same per-level cost as the loop above, applied to the next level. Level 3 needs
        /// 4*3/2 = 6.
        /// </summary>
        public int StacksRequiredTillNextLevel
        {
            get
            {
                return (CurrentLevel + 1) * 3 / 2;
            }
        }

        /// <summary>
        /// Multiplies the stacks needed by 10 and by 0.7, then rounds. 6 stacks gives 42 gold and 3
        /// stacks gives 21.
        /// </summary>
        public int GoldNeededForUpgrade
        {
            get
            {
                return (int)Math.Round(StacksRequiredTillNextLevel * 10.0f * 0.7f);
            }
        }

        public string StacksNeededText
        {
            get
            {
                // For level 3 with 10 stacks this yields "3/6".
                return CurrentStacksTillNextNexel + "/" + StacksRequiredTillNextLevel;
            }
        }

        public IList<ScalingStat> ScalingStatList { get; set; }

        public IList<ScalingStat> UniquePercentScalingStatList { get; set; }

        public string ItemFileName { get; set; }

        #endregion Properties

        private const string DescriptionProperty = "Description";
        /// <summary>
        /// Keeps the localization key read from XML, so SaveToXml can write the key back instead of
        /// the translated text.
        /// </summary>
        private string descriptionKey;
        private const string MaterialNameProperty = "MaterialName";
        private const string ItemIdentifierProperty = "ItemIdentifier";
        private const string TierProperty = "Tier";
        private const string SoulPriceProperty = "SoulPrice";
        private const string ScalingStatListProperty = "ScalingStatList";
        private const string UniquePercentScalingStatListProperty = "UniquePercentScalingStatList";

        #region Constructors

        /// <summary>
        /// New items start at level 1 with one stack. Material is not built here because the field
        /// is set and the setter is bypassed.
        /// </summary>
        public ItemData() : base()
        {
            ScalingStatList = new List<ScalingStat>();
            UniquePercentScalingStatList = new List<ScalingStat>();
            materialName = "";
            Description = "";
            InGameSoulPrice = 0;
            CurrentLevel = 1;
            TotalStacks = 1;
            ItemFileName = "";
        }

        #endregion Constructors

        #region Loading

        public override void GetPreloadData(SoulcraftArena.Engine.LowLevelPreloadData data)
        {
            data.AddMaterial(MaterialName);
        }        

        #endregion Loading

        #region Saving

        /// <summary>
        /// The field order here must match ReadFromStream exactly.
        /// </summary>
        public override void WriteToStream(BinaryWriter writer, ReadWriteMode mode)
        {
            base.WriteToStream(writer, mode);
            writer.Write(MaterialName);
            writer.Write(Description);
            // Packs three values into one int as price + level*1000 + stacks*1000000. Price and
            // level must each stay within 0..999 to unpack correctly, and stacks must stay at or
            // below 2147 to fit an int. Example: price 250, level 3, 12 stacks gives 12003250.
            writer.Write(InGameSoulPrice + CurrentLevel * 1000 + TotalStacks * 1000 * 1000);
            writer.Write(ItemFileName);

            SoulcraftArena.Helpers.ObjectHelper.ListToStream(writer, mode, ScalingStatList);
            SoulcraftArena.Helpers.ObjectHelper.ListToStream(writer, mode, UniquePercentScalingStatList);
        }

        public override void ReadFromStream(BinaryReader reader, ReadWriteMode mode)
        {
            base.ReadFromStream(reader, mode);
            // Goes through the property, so Material is rebuilt when the name differs from the
            // current one.
            MaterialName = reader.ReadString();
            Description = reader.ReadString();
            int prices = reader.ReadInt32();
            // Reverses the packing: 12003250 splits into price 250, level 3 and 12 stacks.
            InGameSoulPrice = prices % 1000;
            CurrentLevel = (prices / 1000) % 1000;
            TotalStacks = (prices / 1000) / 1000;
            ItemFileName = reader.ReadString();

            ScalingStatList = ObjectHelper.ListFromStream<ScalingStat>(reader, mode);
            UniquePercentScalingStatList = ObjectHelper.ListFromStream<ScalingStat>(reader, mode);
        }

        public override Delta.Utilities.Xml.XmlNode SaveToXml(Delta.Utilities.Xml.XmlNode parentNode, Delta.Utilities.Xml.XmlInfo info)
        {
            XmlNode node = base.SaveToXml(parentNode, info);
            // Attributes are added only in Save mode; in any other mode only the base node comes
            // back. Level and stacks are never written to XML.
            if (info.Mode == LoadSaveMode.Save)
            {
                NumberFormatInfo format = CultureInfo.InvariantCulture.NumberFormat;
                // The key is written back only if it still localizes to the current Description.
                // If the description text was changed, the literal text is stored instead.
                node.AddAttribute(DescriptionProperty, descriptionKey != null && Delta.UserInterface.I18n.Localization.Get(descriptionKey) == Description ? descriptionKey : Description);
                node.AddAttribute(MaterialNameProperty, MaterialName);
                node.AddAttribute(SoulPriceProperty, InGameSoulPrice.ToString(format));
                node.AddAttribute(ItemIdentifierProperty, ItemFileName);
                if (ScalingStatList != null)
                    info.ListToXml(node, ScalingStatListProperty, ScalingStatList);
                if (UniquePercentScalingStatList != null)
                    info.ListToXml(node, UniquePercentScalingStatListProperty, UniquePercentScalingStatList);
            }
            return node;
        }

        public override void LoadFromXml(Delta.Utilities.Xml.XmlNode node, Delta.Utilities.Xml.XmlInfo info)
        {
            base.LoadFromXml(node, info);
            NumberFormatInfo format = CultureInfo.InvariantCulture.NumberFormat;
            descriptionKey = node.GetAttribute(DescriptionProperty, false);
            // Description holds the localized text, while descriptionKey keeps the raw attribute
            // for saving.
            Description = Delta.UserInterface.I18n.Localization.Get(descriptionKey);
            MaterialName = node.GetAttribute(MaterialNameProperty, false);
            // Parsed with the invariant culture; a value that is not an integer makes int.Parse
            // throw.
            InGameSoulPrice = int.Parse(node.GetAttribute(SoulPriceProperty, false), format);
            ItemFileName = node.GetAttribute(ItemIdentifierProperty, false);
            ScalingStatList = info.ListFromXml<ScalingStat>(node, ScalingStatListProperty);
            // The unique percent list is read only when info.CheckVersion(163) returns true.
            // Otherwise it keeps its current value, which for a fresh item is the empty list from
            // the constructor.
            if (info.CheckVersion(163))
                UniquePercentScalingStatList = info.ListFromXml<ScalingStat>(node, UniquePercentScalingStatListProperty);
        }

        #endregion Saving

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Any other ItemData is equal when the Id matches. Objects that are not ItemData fall back
        /// to base.Equals.
        /// </summary>
        public override bool Equals(object obj)
        {
            ItemData equipment = obj as ItemData;
            if (equipment == null) return base.Equals(obj);
            return equipment.Id == Id;
        }
    }
}
