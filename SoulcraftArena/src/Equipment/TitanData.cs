/*
 * Holds titan definition data: type, category, material, mesh and effect names, an activation
 * skill, a skill list and animation names. The data-contract attributes mark every field except
 * WideTileMaterialName for serialization. WriteToStream and ReadFromStream mirror each other field
 * by field, with length prefixes before the skill list and the animation names;
 * WideTileMaterialName never goes through the binary stream. In XML, skills become Skill child
 * nodes and animations are joined into one attribute. OrderId is written to the binary stream and
 * read from XML, but SaveToXml does not write it.
 */
using Delta.UserInterface.Materials;
using Delta.Utilities;
using Delta.Utilities.Helpers;
using Delta.Utilities.Xml;
using SoulcraftArenaServerDatatypes;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.Serialization;

namespace SoulcraftArena.Equipment
{
    [DataContract]
    public class TitanData : BaseEquipmentData, INetworkData
    {
        [DataMember] public string TitanType;
        [DataMember] public string Category;
        [DataMember] public string TileMaterialName;
        [DataMember] public string InactiveMaterialName;
        /// <summary>
        /// Without DataMember and absent from the binary stream, this name moves only through XML.
        /// It is still registered for preloading.
        /// </summary>
        public string WideTileMaterialName;
        [DataMember] public string MenuEffectName;
        [DataMember] public List<string> SkillList;
        [DataMember] public string[] AnimationNames;
        [DataMember] public string ActivationSkill;
        [DataMember] public string UIMeshName;
        #region Constants
        private const string TitanTypeProperty = "Type";
        private const string TitanCategoryProperty = "Category";
        private const string TitanTileMaterialNameProperty = "TileMaterialName";
        private const string TitanWideTileMaretialNameProperty = "WideTileMaterialName";
        private const string TitanInactiveMaterialNameProperty = "InactiveMaterialName";
        private const string TitanUIMeshNameProperty = "MenuModelName";
        private const string TitanMenuEffectNameProperty = "MenuEffectName";
        private const string TitanActivationSkillNameNameProperty = "ActivationSkill";
        /// <summary>
        /// Shares the text "Type" with TitanTypeProperty, but here it names the attribute on each
        /// Skill child node, not on the titan node.
        /// </summary>
        private const string TitanSkillNameProperty = "Type";
        private const string SkillListProperty = "SkillList";
        private const string TitanAnimationtNameProperty = "Animations";
        private const string OrderIdProperty = "OrderId";
        #endregion
        #region Constructors
        /// <summary>
        /// AnimationNames starts as null, so it must be set, for example by a load, before
        /// WriteToStream reads its Length.
        /// </summary>
        public TitanData()
        {
            SkillList = new List<string>();
            TitanType = "";
            Category = "";
            TileMaterialName = "";
            WideTileMaterialName = "";
            MenuEffectName = "";
            AnimationNames = null;
            ActivationSkill = "";
            InactiveMaterialName = "";
            UIMeshName = "";
        }
        #endregion Constructors
        #region Loading

        public override void GetPreloadData(SoulcraftArena.Engine.LowLevelPreloadData data)
        {
            // Only the tile and wide tile materials are registered here.
            data.AddMaterial(TileMaterialName);
            data.AddMaterial(WideTileMaterialName);
        }
        #endregion Loading

        #region Saving
        public override void WriteToStream(BinaryWriter writer, ReadWriteMode mode)
        {
            base.WriteToStream(writer, mode);
            writer.Write(TitanType);
            writer.Write(Category);
            writer.Write(TileMaterialName);
            writer.Write(InactiveMaterialName);
            writer.Write(MenuEffectName);
            writer.Write(ActivationSkill);
            writer.Write(UIMeshName);

            // The count comes first so ReadFromStream knows how many strings follow.
            writer.Write(SkillList.Count);
            foreach (string s in SkillList)
                writer.Write(s);

            // Throws if AnimationNames is still null from the constructor.
            writer.Write(AnimationNames.Length);
            foreach (string s in AnimationNames)
            {
                writer.Write(s);
            }
            // OrderId is written last, matching the last read in ReadFromStream.
            writer.Write(OrderId);
        }

        public override void ReadFromStream(BinaryReader reader, ReadWriteMode mode)
        {
            base.ReadFromStream(reader, mode);
            TitanType = reader.ReadString();
            Category = reader.ReadString();
            TileMaterialName = reader.ReadString();
            InactiveMaterialName = reader.ReadString();
            MenuEffectName = reader.ReadString();
            ActivationSkill = reader.ReadString();
            // WideTileMaterialName is not read here and keeps whatever value it already had.
            UIMeshName = reader.ReadString();
            int count = reader.ReadInt32();
            // A fresh list is created so loaded skills replace the old ones instead of being
            // appended.
            SkillList = new List<string>();
            for (int i = 0; i < count; i++)
                SkillList.Add(reader.ReadString());
            count = reader.ReadInt32();
            // The array is sized from the stored count; a count of zero gives an empty array, not
            // null.
            AnimationNames = new string[count];
            for (int i = 0; i < count; i++)
            {
                AnimationNames[i] = reader.ReadString();
            }
            OrderId = reader.ReadInt32();
        }

        public override Delta.Utilities.Xml.XmlNode SaveToXml(Delta.Utilities.Xml.XmlNode parentNode, Delta.Utilities.Xml.XmlInfo info)
        {
            XmlNode node = base.SaveToXml(parentNode, info);
            // Only Save mode writes attributes and the skill children; other modes return the base
            // node unchanged.
            if (info.Mode == LoadSaveMode.Save)
            {
                NumberFormatInfo format = CultureInfo.InvariantCulture.NumberFormat;
                node.AddAttribute(TitanTypeProperty, TitanType);
                node.AddAttribute(TitanUIMeshNameProperty, UIMeshName);
                node.AddAttribute(TitanCategoryProperty, Category);
                node.AddAttribute(TitanTileMaterialNameProperty, TileMaterialName);
                node.AddAttribute(TitanWideTileMaretialNameProperty, WideTileMaterialName);
                node.AddAttribute(TitanInactiveMaterialNameProperty, InactiveMaterialName);
                node.AddAttribute(TitanMenuEffectNameProperty, MenuEffectName);
                node.AddAttribute(TitanActivationSkillNameNameProperty, ActivationSkill);
                // The names are joined into a single attribute; LoadFromXml splits it back with
                // the matching StringHelper call.
                string animationString = StringHelper.CombineStringListToString(AnimationNames);
                node.AddAttribute(TitanAnimationtNameProperty, animationString);
                // The skills go into a SkillList child node, one Skill node each, as LoadFromXml
                // reads them.
                XmlNode list = node.AddChild(SkillListProperty);
                foreach (string castSkill in SkillList)
                {
                    list.AddChild("Skill").AddAttribute(TitanSkillNameProperty, castSkill);
                }
            }
            return node;
        }

        public override void LoadFromXml(Delta.Utilities.Xml.XmlNode node, Delta.Utilities.Xml.XmlInfo info)
        {
            base.LoadFromXml(node, info);
            NumberFormatInfo format = CultureInfo.InvariantCulture.NumberFormat;

            TitanType = node.GetAttribute(TitanTypeProperty, false);
            UIMeshName = node.GetAttribute(TitanUIMeshNameProperty, false);

            Category = node.GetAttribute(TitanCategoryProperty, false);
            TileMaterialName = node.GetAttribute(TitanTileMaterialNameProperty, false);
            InactiveMaterialName = node.GetAttribute(TitanInactiveMaterialNameProperty, false);
            WideTileMaterialName = node.GetAttribute(TitanWideTileMaretialNameProperty, false);
            MenuEffectName = node.GetAttribute(TitanMenuEffectNameProperty, false);
            ActivationSkill = node.GetAttribute(TitanActivationSkillNameNameProperty, false);
            SkillList = new List<string>();
            // If there is no SkillList child, SkillList stays an empty list.
            XmlNode list = node.GetChild(SkillListProperty);
            if (list != null)
            {
                foreach (XmlNode skill in list.GetAllChildren("Skill"))
                {
                    string castSkill = skill.GetAttribute(TitanSkillNameProperty);
                    SkillList.Add(castSkill);
                }
            }
            string animationString = node.GetAttribute(TitanAnimationtNameProperty, false);
            AnimationNames = StringHelper.SplitStringToStringList(animationString);
            // OrderId is optional in XML: when the attribute comes back null or empty, the current
            // OrderId is kept.
            string orderId = node.GetAttribute(OrderIdProperty);
            if (!string.IsNullOrEmpty(orderId))
            {
                OrderId = int.Parse(orderId, format);
            }
        }
        #endregion Saving
    }
}
