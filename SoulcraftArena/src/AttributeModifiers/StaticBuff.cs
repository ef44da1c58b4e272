/*
 * Sets a buff flag of kind Type on the target's stat properties on each tick while active; the
 * Modifier value is not used when applying. The flag type is matched in conditions, copied on
 * clone, saved by enum name in XML and streamed as an Int32 after the base buff fields.
 */
using System;
using Delta.Utilities.Xml;
using SoulcraftArena.Components;
using SoulcraftArena.Entities.Units;
using SoulcraftArena.Skills;
using Delta.Graphics;
using Delta.Graphics.Particles;
using Delta.Graphics.Particles.GeometryParticles;
using SoulcraftArena.Multiplayer;
using Delta.Utilities.Datatypes;
using System.IO;
using SoulcraftArenaServerDatatypes;

namespace SoulcraftArena.AttributeModifiers
{
    public class StaticBuff : BaseBuff
    {
        #region Attributes

        private const string TypeProperty = "Type";

        public BuffType Type
        {
            get;
            set;
        }

        #endregion

        #region Methods

        public StaticBuff()
        {
        }

        /// <summary>
        /// Other parameter names fall through to false after the base check.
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

            // The flag is added again on every tick while the buff is active. With a Duration of
            // zero or less, this continues until Deactivate is called.
            properties.AddBuffFlag(Type);
        }

        public override AttributeModifier Clone()
        {
            StaticBuff clone = base.Clone() as StaticBuff;

            // Type is copied here; the base clone has already copied the caster, active flag,
            // modifier, duration and remaining time.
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

            // Enum.Parse throws if the attribute text is not a BuffType name.
            Type = (BuffType)Enum.Parse(typeof(BuffType), node.GetAttribute(TypeProperty));
        }

        public override void WriteComponentParamsToStream(BinaryWriter writer, ReadWriteMode mode)
        {
            base.WriteComponentParamsToStream(writer, mode);

            switch (mode)
            {
                case (ReadWriteMode.AsMultiplayerState):
                    // Written as the integer value of BuffType; ReadComponentParamsFromStream
                    // casts the same Int32 back.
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
                    Type = (BuffType)reader.ReadInt32();
                    break;
                default:
                    break;
            }
        }

        #region Multiplayer

        public override void WriteToStream(BinaryWriter writer, ReadWriteMode mode)
        {
            // After the base writes NetworkId, Modifier and Duration, Type is appended;
            // ReadFromStream reads in the same order.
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
                    Type = (BuffType)reader.ReadInt32();
                    break;
                default:
                    break;
            }
        }

        #endregion

        #endregion
    }
}
