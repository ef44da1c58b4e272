/*
 * Applies a multiplier, the buff's Modifier value, to one stat of the target on each tick while
 * active, after replacing two extreme cases. Type selects the stat and is handled in conditions,
 * cloning, XML and streams the same way as in the flat stat buff.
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
    public class IncreaseStatPercentualBuff : BaseBuff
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

        public IncreaseStatPercentualBuff()
        {
        }

        protected override bool FulFillsCondition(BuffConditionOperation operation)
        {
            // Type is checked only when the base conditions fail.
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

            // A DamageReduction modifier below -0.6 is replaced by -0.33, and a Damage modifier
            // above 0.5 is replaced by 0.33; values in range pass unchanged. For example, -0.8 on
            // DamageReduction becomes -0.33.
            if(Type == StatType.DamageReduction && Modifier.Value < -0.6f)
            {
                // The replacement is written into Modifier.Value itself, so it persists: later
                // ticks, clones and serialized state see -0.33, not the original value.
                Modifier.Value = -0.33f;
            }
            else if(Type == StatType.Damage && Modifier.Value > 0.5f)
            {
                Modifier.Value = 0.33f;
            }

            // The possibly replaced value goes to AddStatMultiplier, not AddStat, for the selected
            // stat type.
            properties.AddStatMultiplier(Type, Modifier.Value);
        }

        public override AttributeModifier Clone()
        {
            IncreaseStatPercentualBuff clone = base.Clone() as IncreaseStatPercentualBuff;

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

            // Enum.Parse throws for text that is not a StatType name.
            Type = (StatType)Enum.Parse(typeof(StatType), node.GetAttribute(TypeProperty));
        }

        public override void WriteComponentParamsToStream(BinaryWriter writer, ReadWriteMode mode)
        {
            base.WriteComponentParamsToStream(writer, mode);

            switch (mode)
            {
                case (ReadWriteMode.AsMultiplayerState):
                    // Streamed as the integer value of the enum after the base buff fields; the
                    // matching read below casts it back.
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
            // In multiplayer state mode, Type follows NetworkId, Modifier and Duration.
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
