/*
 * Adds a flat amount, the buff's Modifier value, to one stat of the target on each tick while the
 * buff is active. Type chooses the stat. It is matched in conditions, copied on clone, saved by
 * its enum name in XML and streamed as an Int32 after the base buff fields.
 */
using System;
using Delta.Utilities.Xml;
using SoulcraftArena.Components;
using SoulcraftArena.Entities.Units;
using SoulcraftArena.Multiplayer;
using System.IO;
using SoulcraftArenaServerDatatypes;

namespace SoulcraftArena.AttributeModifiers
{
    public class IncreaseStatBuff : BaseBuff
    {
        #region Attributes

        private const string TypeProperty = "Type";

        public StatType Type
        {
            get;
            set;
        }

        #endregion

        #region Methods

        public IncreaseStatBuff()
        {
        }

        /// <summary>
        /// If the base conditions fail, only the Type parameter can still match; any other name
        /// returns false.
        /// </summary>
        protected override bool FulFillsCondition(BuffConditionOperation operation)
        {
            if (base.FulFillsCondition(operation))
            {
                return true;
            }

            switch (operation.ParameterName)
            {
                case BuffConditionParameterName.Type:
                    return operation.ConditionValue.Fulfills(Type, operation.CheckType);
            }

            return false;
        }

        public override void ApplyValues(StatProperties properties)
        {
            base.ApplyValues(properties);

            // For example, Type Damage with a Modifier of 5 calls AddStat(Damage, 5) on every tick
            // the buff is active.
            properties.AddStat(Type, Modifier.Value);
        }

        public override AttributeModifier Clone()
        {
            IncreaseStatBuff clone = base.Clone() as IncreaseStatBuff;

            clone.Type = this.Type;

            return clone;
        }

        public override XmlNode SaveToXml(XmlNode parentNode, XmlInfo info)
        {
            XmlNode buffNode = base.SaveToXml(parentNode, info);

            buffNode.AddAttribute(TypeProperty, Type.ToString());

            return buffNode;
        }

        public override void LoadFromXml(XmlNode node, XmlInfo info)
        {
            base.LoadFromXml(node, info);

            // Enum.Parse throws when the attribute text is not a StatType name, so loading fails
            // for unknown types.
            Type = (StatType)Enum.Parse(typeof(StatType), node.GetAttribute(TypeProperty));
        }

        public override void WriteComponentParamsToStream(BinaryWriter writer, ReadWriteMode mode)
        {
            base.WriteComponentParamsToStream(writer, mode);

            switch (mode)
            {
                case (ReadWriteMode.AsMultiplayerState):
                    // The enum travels as its integer value, so the reader and writer must agree
                    // on StatType numbering.
                    writer.Write((int)Type);
                    break;
                default:
                    break;
            }
        }

        public override void ReadComponentParamsFromStream(BinaryReader reader, ReadWriteMode mode)
        {
            base.ReadComponentParamsFromStream(reader, mode);

            switch (mode)
            {
                case (ReadWriteMode.AsMultiplayerState):
                    Type = (StatType)reader.ReadInt32();
                    break;
                default:
                    break;
            }
        }

        #region Multiplayer

        public override void WriteToStream(BinaryWriter writer, ReadWriteMode mode)
        {
            // Type is written after NetworkId, Modifier and Duration from the base classes,
            // matching the read order below.
            base.WriteToStream(writer, mode);

            switch (mode)
            {
                case (ReadWriteMode.AsMultiplayerState):
                    writer.Write((int)Type);
                    break;
                default:
                    break;
            }
        }

        public override void ReadFromStream(BinaryReader reader, ReadWriteMode mode)
        {
            base.ReadFromStream(reader, mode);

            switch (mode)
            {
                case (ReadWriteMode.AsMultiplayerState):
                    Type = (StatType)reader.ReadInt32();
                    break;
                default:
                    break;
            }
        }

        #endregion

        #endregion
    }
}
