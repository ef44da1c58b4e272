/*
 * Teleports a unit to a unit remembered in its skill system's short-term memory, moved along the
 * line from the caster through that remembered unit by a configurable Offset. Key and Offset are
 * parameters resolved against the component properties, with defaults of an empty string and 0.
 * Both are saved to XML and written to network streams in the order Key then Offset.
 */
using Delta.Utilities.Datatypes;
using Delta.Utilities.Xml;
using SoulcraftArena.Entities.Units;
using System.IO;
using SoulcraftArena.Memory;
using SoulcraftArenaServerDatatypes;

namespace SoulcraftArena.Components
{
    public class TeleportRememberedUnitApply : BaseTargetApply
    {
        private const string KeyProperty = "Key";
        private const string OffsetProperty = "Offset";

        public ParameterString Key { get; set; }
        public ParameterValue Offset { get; set; }

        public TeleportRememberedUnitApply()
        {
            Key = new ParameterString();
            Offset = new ParameterValue();
        }

        public override void Apply(BaseUnit unit)
        {
            ShortTermMemory<string> shortTermMemory = unit.SkillSystem.ShortTermMemory;

            string key = ParameterString.GetValue(Key, Component.ComponentProperties, "");

            BaseUnit rememberedUnit = shortTermMemory.ReflectFirstObject<BaseUnit>(key);

            // If no unit is remembered under the key, nothing happens and the key stays in memory.
            if(rememberedUnit != null)
            {
                // The normalized direction from caster to remembered unit, scaled by Offset,
                // shifts the destination. Example: with the caster at the origin and the
                // remembered unit 10 units along X, Offset 2 puts the unit at 12 on X, beyond the
                // remembered unit. Offset -2 puts it at 8, between the two, and Offset 0 puts it
                // exactly on the remembered position. A caster must be set for this line to run.
                Vector differenceVector = rememberedUnit.Position - Component.ComponentProperties.GetUnit(ComponentUnitType.Caster).Position;
                differenceVector.Normalize();
                unit.Teleport(rememberedUnit.Position + differenceVector * ParameterValue.GetValue(Offset, Component.ComponentProperties, 0), true);
                shortTermMemory.Forget(key);
            }
        }

        #region Serialization

        public override XmlNode SaveToXml(XmlNode parentNode, XmlInfo info)
        {
            XmlNode xmlNode = base.SaveToXml(parentNode, info);
            xmlNode.AddAttribute(KeyProperty, Key.ToString());
            xmlNode.AddAttribute(OffsetProperty, Offset.ToString());

            return xmlNode;
        }

        public override void LoadFromXml(XmlNode node, XmlInfo info)
        {
            base.LoadFromXml(node, info);
            Key = ParameterString.Parse(node.GetAttribute(KeyProperty, false));
            Offset = ParameterValue.Parse(node.GetAttribute(OffsetProperty, false));
        }

        public override void WriteToStream(BinaryWriter writer, ReadWriteMode mode)
        {
            base.WriteToStream(writer, mode);

            if(mode == ReadWriteMode.Network)
            {
                Key.WriteToStream(writer, mode);
                Offset.WriteToStream(writer, mode);
            }
        }

        public override void ReadFromStream(BinaryReader reader, ReadWriteMode mode)
        {
            base.ReadFromStream(reader, mode);

            if(mode == ReadWriteMode.Network)
            {
                Key.ReadFromStream(reader, mode);
                Offset.ReadFromStream(reader, mode);
            }
        }

        public override BaseTargetApply Clone()
        {
            TeleportRememberedUnitApply cloned = base.Clone() as TeleportRememberedUnitApply;
            cloned.Key = Key.Clone() as ParameterString;
            cloned.Offset = Offset.Clone() as ParameterValue;

            return cloned;
        }

        #endregion
    }
}
