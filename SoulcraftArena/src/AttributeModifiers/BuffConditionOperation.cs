/*
 * One condition rule: a parameter name, a check type and an optional typed value to compare with.
 * XML saving and loading touch these only in PersistentStorage mode; other modes produce just the
 * keyword node. The value is nested as a child element named by the base condition class and is
 * loaded polymorphically through XmlInfo. Network streams carry the three parts in a fixed order
 * in Full mode only, and Clone deep-copies the value.
 */
using Delta.Utilities.Xml;
using SoulcraftArena.Components;
using SoulcraftArena.Entities;
using SoulcraftArena.Entities.Units;
using SoulcraftArena.Helpers;
using System;
using System.IO;
using Delta.Utilities;
using SoulcraftArenaServerDatatypes;

namespace SoulcraftArena.AttributeModifiers
{
    public class BuffConditionOperation : IXmlSavable, ICloneable<BuffConditionOperation>, INetworkData
    {
        public const string BuffConditionOperationKeyword = "BuffConditionOperation";
        /// <summary>
        /// Save and load both use this key, so stored XML depends on this exact string.
        /// </summary>
        const string ParameterNameProperty = "ParamenterName";
        const string CheckTypeProperty = "CheckType";

        public BuffConditionParameterName ParameterName
        {
            get;
            set;
        }

        public CheckType CheckType
        {
            get;
            set;
        }

        public BaseBuffConditionValue ConditionValue
        {
            get;
            set;
        }

        public void SetIdentifier(int identifier)
        {
        }

        public int GetIdentifier(bool tellIfIdentifierNeeded)
        {
            return -1;
        }

        // Saving & Loading

        public XmlNode SaveToXml(XmlNode parentNode, XmlInfo info)
        {
            XmlNode node = info.SaveToXml(parentNode, BuffConditionOperation.BuffConditionOperationKeyword, this);

            if (info.Mode == LoadSaveMode.PersistentStorage)
            {
                node.AddAttribute(BuffConditionOperation.ParameterNameProperty, this.ParameterName.ToString());
                node.AddAttribute(BuffConditionOperation.CheckTypeProperty, this.CheckType.ToString());

                // A null value writes no child element; LoadFromXml then finds no child and leaves
                // ConditionValue as it was.
                if (this.ConditionValue != null)
                {
                    this.ConditionValue.SaveToXml(node, info);
                }
            }

            return node;
        }

        public void LoadFromXml(XmlNode node, XmlInfo info)
        {
            if (info.Mode == LoadSaveMode.PersistentStorage)
            {
                this.ParameterName = (BuffConditionParameterName)Enum.Parse(typeof(BuffConditionParameterName), node.GetAttribute(BuffConditionOperation.ParameterNameProperty));
                this.CheckType = (CheckType)Enum.Parse(typeof(CheckType), node.GetAttribute(BuffConditionOperation.CheckTypeProperty));

                // The child name matches what BaseBuffConditionValue.SaveToXml writes, so a value
                // of any subclass nested by SaveToXml is found here.
                XmlNode conditionNode = node.GetChild(BaseBuffConditionValue.BuffConditionValueKeyword);
                if (conditionNode != null)
                {
                    this.ConditionValue = info.LoadFromXml<BaseBuffConditionValue>(conditionNode);
                }
            }
        }

        // Cloning

        public BuffConditionOperation Clone()
        {
            BuffConditionOperation other = new BuffConditionOperation();

            other.CheckType = this.CheckType;
            other.ParameterName = this.ParameterName;
            // The value is copied through its virtual Clone, so the copy gets its own instance of
            // the same subclass instead of sharing this one.
            if (this.ConditionValue != null)
            {
                other.ConditionValue = this.ConditionValue.Clone();
            }

            return other;
        }

        // Networking

        public void WriteToStream(BinaryWriter writer, ReadWriteMode mode)
        {
            if (mode == ReadWriteMode.Full)
            {
                // The order is ParameterName, CheckType, then ConditionValue, and ReadFromStream
                // reads in the same order, so any change must be made on both sides.
                writer.Write((int)this.ParameterName);
                writer.Write((int)this.CheckType);
                ObjectHelper.WriteToStream(writer, mode, this.ConditionValue);
            }
        }

        public void ReadFromStream(BinaryReader reader, ReadWriteMode mode)
        {
            if (mode == ReadWriteMode.Full)
            {
                this.ParameterName = (BuffConditionParameterName)reader.ReadInt32();
                this.CheckType = (CheckType)reader.ReadInt32();
                this.ConditionValue = ObjectHelper.ReadFromStream<BaseBuffConditionValue>(reader, mode);
            }
        }
    }
}
